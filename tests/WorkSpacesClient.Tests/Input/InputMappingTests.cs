using System.Drawing;
using System.Reflection;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.macOS.InSession.IMacOsWindowManagerInterface;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys;
using WorkSpacesClient.macOS.InSession.ProtocolAdapter;
using Keys = WorkSpacesClient.macOS.InSession.Keyboard.MacOSKeyboardMap.MacKeyCodes;
using Scan = WorkSpacesClient.macOS.InSession.Keyboard.MacOSKeyboardMap.WindowsScanCodes;

namespace WorkSpacesClient.Tests.Input
{
    // A Mac key goes KeyboardHandler → MacOSKeyboardSyncHandler → MacOSScanCodeKeyboardHandler → PcoipProtocolAdapter → the
    // PCoIP SDK, a mouse event StreamingView → MouseEventHandler → PcoipProtocolAdapter → the SDK; the console has no key or
    // mouse command, so these tests enter at the sync handler and at the adapter and read what the SDK got.
    public class InputMappingTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("pcoip-keys-").FullName;
        private readonly FocusEvent _focus = new FocusEvent();
        private readonly MacOSKeyboardSyncHandler _keyboard;
        private readonly string _log;

        private readonly PcoipProtocolAdapter _adapter;

        public InputMappingTests()
        {
            PcoipCoreWrapper.pcoip_client_log_init("input", _folder, ProtocolLogLevel.DEBUG);
            _log = Path.Combine(_folder, "input.log");
            var windows = DispatchProxy.Create<IMacOsWindowManager, OneWindow>();
            var adapter = _adapter = new PcoipProtocolAdapter(windows, null);
            _keyboard = new MacOSKeyboardSyncHandler(new MacOSScanCodeKeyboardHandler(adapter), adapter, windows, _focus);
        }

        [Fact]
        public void MacKeysReachTheSessionAsWindowsScanCodesWithTheExtendedBit()
        {
            _keyboard.SendMacKeyCodeDown(Keys.A, 0);
            _keyboard.SendMacKeyCodeUp(Keys.A, 0);
            _keyboard.SendMacKeyCodeDown(Keys.RightArrow, 0);
            _keyboard.SendMacKeyCodeDown(Keys.Command, 0);
            _keyboard.SendMacKeyCodeDown(0xFFF, 0);

            Assert.Equal(new[] { "key 0x1E DOWN", "key 0x1E UP", "key 0x14D DOWN", "key 0x15B DOWN" }, KeysSent());
        }

        [Fact]
        public void CapsLockIsSentOnlyWhenTheMacAndTheSessionDisagree()
        {
            _keyboard.ReSyncLockKeys(FlagMasks.CapsLock);
            _keyboard.ReSyncLockKeys(FlagMasks.CapsLock);
            _keyboard.ReSyncLockKeys(0);

            Assert.Equal(new[] { "key 0x3A DOWN", "key 0x3A UP", "key 0x3A DOWN", "key 0x3A UP" }, KeysSent());
        }

        [Fact]
        public void RegainingFocusReleasesEveryModifier()
        {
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
            Assert.Equal(Scan.Q, de.RemapWindowsLayoutKey(Scan.L, FlagMasks.RightAlt));
            Assert.Equal(Scan.L, de.RemapWindowsLayoutKey(Scan.L, FlagMasks.LeftAlt));
            Assert.Equal(Scan.L, uk.RemapWindowsLayoutKey(Scan.L, FlagMasks.RightAlt));
        }

        [Fact]
        public void MousePositionsAreSentAbsoluteOverTheWholeDesktopWithButtonsAndWheel()
        {
            var window = new Rectangle(0, 0, 1280, 800);
            _adapter.SendMouseEvent(0, 800, window, new MouseAdapter.MouseButtonPressedState { LeftPressed = true }, MouseAdapter.MouseButtonChanged.MouseMove);
            _adapter.SendMouseEvent(1279, 1, window, new MouseAdapter.MouseButtonPressedState { MiddlePressed = true, RightPressed = true },
                MouseAdapter.MouseButtonChanged.MouseMove);
            _adapter.SendMouseEvent(640, 400, window, new MouseAdapter.MouseButtonPressedState { MouseWheelChangedY = 2 }, MouseAdapter.MouseButtonChanged.MOUSE_WHEEL);
            _adapter.SendMouseEvent(5, 5, Rectangle.Empty, new MouseAdapter.MouseButtonPressedState(), MouseAdapter.MouseButtonChanged.MouseMove);

            Assert.Equal(new[] { "mouse 0,0 wheel 0 buttons 1", "mouse 65535,65535 wheel 0 buttons 6", "mouse 32793,32808 wheel -2 buttons 0" },
                Sent("mouse "));
        }

        public void Dispose()
        {
            _keyboard.Dispose();
            Directory.Delete(_folder, true);
        }

        private string[] KeysSent() => Sent("key ").Select(l => l.Replace("PCOIP_CLIENT_KEY_EVENT_TYPE_", "")).ToArray();

        private string[] Sent(string kind) => File.Exists(_log)
            ? File.ReadAllLines(_log).Select(l => l[(l.IndexOf("PCoIP stand-in: ") + 16)..]).Where(l => l.StartsWith(kind)).ToArray()
            : Array.Empty<string>();

        // The session window manager as the adapter needs it here: one 1280x800 window, the caller's thread as main thread.
        public class OneWindow : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case nameof(IMainThread.ExecuteOnMainThread):
                        ((Action)args[0])();
                        return null;
                    case nameof(IWindowManager.GetBoundingRectangle):
                        return new Rectangle(0, 0, 1280, 800);
                    default:
                        throw new NotSupportedException(method.Name);
                }
            }
        }
    }
}
