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
    // PCoIP SDK; these tests enter at the sync handler for its mapping rules and read what the SDK got.
    public class InputMappingTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("pcoip-keys-").FullName;
        private readonly FocusEvent _focus = new FocusEvent();
        private readonly MacOSKeyboardSyncHandler _keyboard;
        private readonly string _log;

        public InputMappingTests()
        {
            PcoipCoreWrapper.pcoip_client_log_init("input", _folder, ProtocolLogLevel.DEBUG);
            _log = Path.Combine(_folder, "input.log");
            var windows = DispatchProxy.Create<IMacOsWindowManager, OneWindow>();
            var adapter = new PcoipProtocolAdapter(windows, null);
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

        public void Dispose()
        {
            _keyboard.Dispose();
            Directory.Delete(_folder, true);
        }

        private string[] KeysSent() => Sent("key ").Select(l => l.Replace("PCOIP_CLIENT_KEY_EVENT_TYPE_", "")).ToArray();

        private string[] Sent(string kind) => File.Exists(_log)
            ? File.ReadAllLines(_log).Select(l => l[(l.IndexOf("PCoIP stand-in: ") + 16)..]).Where(l => l.StartsWith(kind)).ToArray()
            : Array.Empty<string>();

        // The session window manager as the adapter needs it here: the caller's thread as main thread.
        public class OneWindow : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case nameof(IMainThread.ExecuteOnMainThread):
                        ((Action)args[0])();
                        return null;
                    default:
                        throw new NotSupportedException(method.Name);
                }
            }
        }
    }
}
