/*
 * Drives the macOS keyboard path and cursor creation against a real PCoIP adapter, then checks
 * which key events reached the SDK by reading its debug log. The constructor starts SDK logging in
 * a per-test temporary folder, builds a window manager from the OneWindow proxy, and wires the
 * sync handler over a scan-code handler and the adapter, with one FocusEvent shared between them.
 * Each test calls the handlers and compares KeysSent, which parses the log lines, with the
 * expected scan codes in order. Dispose tears the handler down and deletes the folder; since xUnit
 * makes a fresh instance for each test, every test reads only its own log.
 */
using System.Reflection;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.macOS.InSession;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys;
using WorkSpacesClient.macOS.InSession.Mouse;
using WorkSpacesClient.macOS.InSession.ProtocolAdapter;
using Keys = WorkSpacesClient.macOS.InSession.Keyboard.MacOSKeyboardMap.MacKeyCodes;
using Scan = WorkSpacesClient.macOS.InSession.Keyboard.MacOSKeyboardMap.WindowsScanCodes;

namespace WorkSpacesClient.Tests.Input
{
    // A Mac key goes KeyboardHandler → MacOSKeyboardSyncHandler → MacOSScanCodeKeyboardHandler → PcoipProtocolAdapter → the
    // PCoIP SDK; these tests enter at the sync handler for its mapping rules and read what the SDK got.
    public class InputMappingTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new temporary folder, and Dispose deletes it recursively.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("pcoip-keys-").FullName;
        private readonly FocusEvent _focus = new FocusEvent();
        private readonly PcoipProtocolAdapter _adapter;
        private readonly MacOSKeyboardSyncHandler _keyboard;
        private readonly string _log;

        public InputMappingTests()
        {
            // Logging is started at DEBUG before the adapter exists, so every event it passes to
            // the SDK lands in the log file named on the next line, which the assertions read
            // back.
            PcoipCoreWrapper.pcoip_client_log_init("input", _folder, ProtocolLogLevel.DEBUG);
            _log = Path.Combine(_folder, "input.log");
            // DispatchProxy routes every IMacOsWindowManager call to OneWindow.Invoke, which runs
            // main-thread work inline and records cursors.
            var windows = DispatchProxy.Create<IMacOsWindowManager, OneWindow>();
            _adapter = new PcoipProtocolAdapter(windows, null);
            // The scan-code handler and the sync handler share one adapter, and _focus is handed
            // in so that PublishGotFocus in a test reaches this handler.
            _keyboard = new MacOSKeyboardSyncHandler(new MacOSScanCodeKeyboardHandler(_adapter), _adapter, windows, _focus);
        }

        [Fact]
        public void MacKeysReachTheSessionAsWindowsScanCodesWithTheExtendedBit()
        {
            _keyboard.SendMacKeyCodeDown(Keys.A, 0);
            _keyboard.SendMacKeyCodeUp(Keys.A, 0);
            _keyboard.SendMacKeyCodeDown(Keys.RightArrow, 0);
            _keyboard.SendMacKeyCodeDown(Keys.Command, 0);
            // The assertion below lists only four events, so this keycode produces nothing at all.
            _keyboard.SendMacKeyCodeDown(0xFFF, 0);

            // Worked trace: A goes down and up as 0x1E. RightArrow comes out as 0x14D and Command
            // as 0x15B, each carrying 0x100 above a one-byte code as the extended bit.
            Assert.Equal(new[] { "key 0x1E DOWN", "key 0x1E UP", "key 0x14D DOWN", "key 0x15B DOWN" }, KeysSent());
        }

        [Fact]
        public void CapsLockIsSentOnlyWhenTheMacAndTheSessionDisagree()
        {
            // First call: the Mac reports Caps Lock on while the session is still off, so a press
            // and a release go out.
            _keyboard.ReSyncLockKeys(FlagMasks.CapsLock);
            // Second call: both sides now agree, so nothing is sent.
            _keyboard.ReSyncLockKeys(FlagMasks.CapsLock);
            // Passing 0 makes them disagree again, which sends another press and release, four
            // events in all.
            _keyboard.ReSyncLockKeys(0);

            Assert.Equal(new[] { "key 0x3A DOWN", "key 0x3A UP", "key 0x3A DOWN", "key 0x3A UP" }, KeysSent());
        }

        [Fact]
        public void RegainingFocusReleasesEveryModifier()
        {
            // No key was pressed beforehand, yet releases for all eight modifier codes are still
            // sent, in the fixed order asserted below.
            _focus.PublishGotFocus();

            Assert.Equal(new[] { "key 0x38 UP", "key 0x1D UP", "key 0x2A UP", "key 0x15B UP", "key 0x138 UP", "key 0x11D UP", "key 0x36 UP", "key 0x15C UP" },
                KeysSent());
        }

        [Fact]
        public void BritishAndGermanLayoutsSwapTheIsoKeysAndGermanAltGrLTypesTheAtSign()
        {
            var uk = new UKKeyHandler();
            var de = new DEKeyHandler();

            Assert.True(uk.CanHandle("com.apple.keylayout.British"));
            Assert.True(de.CanHandle("com.apple.keylayout.ABC-QWERTZ"));
            Assert.False(de.CanHandle("com.apple.keylayout.US"));
            Assert.Equal(Scan.EuBackslash, uk.RemapWindowsLayoutKey(Scan.Tilde, 0));
            Assert.Equal(Scan.Tilde, de.RemapWindowsLayoutKey(Scan.EuBackslash, 0));
            // Only right Option (RightAlt) turns L into Q on the German layout. Left Option, and
            // the British layout with right Option, leave L unchanged.
            Assert.Equal(Scan.Q, de.RemapWindowsLayoutKey(Scan.L, FlagMasks.RightAlt));
            Assert.Equal(Scan.L, de.RemapWindowsLayoutKey(Scan.L, FlagMasks.LeftAlt));
            Assert.Equal(Scan.L, uk.RemapWindowsLayoutKey(Scan.L, FlagMasks.RightAlt));
        }

        // German layout: right Option + L goes down as Q (the @ sign); Option let go first, L still goes up as Q.
        [Fact]
        public void AKeyGoesUpAsTheScanCodeItWentDownWith()
        {
            var handler = new MacOSScanCodeKeyboardHandler(_adapter);
            // Reaches the private layout adapter by field name. If the field is renamed, GetField
            // returns null and the test fails with a NullReferenceException rather than a clear
            // message.
            var layout = typeof(MacOSScanCodeKeyboardHandler).GetField("_windowsKeyboardAdapter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            // Forces the German handler so the RightAlt+L remap applies no matter which handler
            // was selected before.
            layout.GetType().GetField("_currentKeyHandler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layout, new DEKeyHandler());

            handler.SendMacKeyCodeDown(Keys.L, FlagMasks.RightAlt);
            // Released with no flags. Unless the handler remembers the code it sent on the way
            // down, this would go up as L and leave Q held in the session.
            handler.SendMacKeyCodeUp(Keys.L, 0);

            Assert.Equal(new[] { "key 0x10 DOWN", "key 0x10 UP" }, KeysSent());
        }

        // A monochrome cursor 32 pixels wide has no padding at the end of its mask rows; it is set on the session window.
        [Fact]
        public void AMaskedCursorAMultipleOf32PixelsWideIsSet()
        {
            var windows = DispatchProxy.Create<IMacOsWindowManager, OneWindow>();
            // The data is 256 bytes: two 1-bit masks of 32 rows, each row 32 / 8 = 4 bytes wide.
            var shape = new ShapeData { ShapeDataType = ShapeDataType.MonochromeCursor, Width = 32, Height = 32, AndDepth = 1, Data = new byte[2 * 32 * 4] };

            CursorManager.CreateMaskedCursor(shape, windows);

            // The cast reaches the list the proxy recorded, showing SetCursor received width 32
            // and height 32 exactly once.
            Assert.Equal(new[] { "32x32" }, ((OneWindow)(object)windows).Cursors);
        }

        public void Dispose()
        {
            _keyboard.Dispose();
            // The recursive delete removes the log together with the folder.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Strips the event-type prefix, so "key 0x1E PCOIP_CLIENT_KEY_EVENT_TYPE_DOWN" becomes
        /// "key 0x1E DOWN".
        /// </summary>
        private string[] KeysSent() => Sent("key ").Select(l => l.Replace("PCOIP_CLIENT_KEY_EVENT_TYPE_", "")).ToArray();

        /// <summary>
        /// A missing log means nothing was sent and gives an empty array. Otherwise each line is
        /// cut after the 16-character marker and kept only if it starts with the requested kind.
        /// </summary>
        private string[] Sent(string kind) => File.Exists(_log)
            ? File.ReadAllLines(_log).Select(l => l[(l.IndexOf("PCoIP stand-in: ") + 16)..]).Where(l => l.StartsWith(kind)).ToArray()
            : Array.Empty<string>();

        // The session window manager as the adapter needs it here: the caller's thread as main thread; the cursors set.
        public class OneWindow : DispatchProxy
        {
            public List<string> Cursors { get; } = new List<string>();

            /// <summary>
            /// Calls are dispatched by method name alone, so overloads that share a name take the
            /// same branch.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    // Runs the action at once on the calling thread, so work the adapter posts to
                    // the main thread finishes before the call returns.
                    case nameof(IMainThread.ExecuteOnMainThread):
                        ((Action)args[0])();
                        return null;
                    case nameof(IMacOsWindowManager.SetCursor):
                        // args[1] and args[2] are recorded as width x height, for example "32x32".
                        Cursors.Add($"{args[1]}x{args[2]}");
                        return null;
                    default:
                        // Any other window-manager call fails the test, so a new dependency of the
                        // code under test surfaces here.
                        throw new NotSupportedException(method.Name);
                }
            }
        }
    }
}
