// Stand-in for the native DCV SDK: the session's keyboard (key modes, Ctrl+Alt+Del, local shortcuts compared by their keys).
using Foundation;

namespace DCVcocoabindings
{
    [Register("DcvCocoaKeyboard", true)]
    public class DcvCocoaKeyboard : NSObject
    {
        readonly Dictionary<string, DcvCocoaKeyboardShortcutEventHandler> _shortcuts = new Dictionary<string, DcvCocoaKeyboardShortcutEventHandler>();

        public void SetCommandKeyMode(DcvCocoaCommandKeyMode mode) => DcvCocoa.Log(DcvCocoaLogLevel.Debug, $"Command key mode: {mode}");

        public void SetOptionKeyMode(DcvCocoaOptionKeyMode mode) => DcvCocoa.Log(DcvCocoaLogLevel.Debug, $"Option key mode: {mode}");

        public void SendSAS() => DcvServer.Print("Ctrl+Alt+Del received");

        public bool RegisterShortcut(DcvCocoaShortcut shortcut, DcvCocoaKeyboardShortcutEventHandler handler)
        {
            lock (_shortcuts)
            {
                return _shortcuts.TryAdd(shortcut.ToString(), handler);
            }
        }

        public bool UnregisterShortcut(DcvCocoaShortcut shortcut)
        {
            lock (_shortcuts)
            {
                return _shortcuts.Remove(shortcut.ToString());
            }
        }
    }

    [Register("DcvCocoaShortcut", true)]
    public class DcvCocoaShortcut : NSObject
    {
        readonly DcvCocoaShorcutKeyItem[] _keys;

        public DcvCocoaShortcut(params DcvCocoaShorcutKeyItem[] keys)
        {
            _keys = keys;
        }

        public override string ToString() => string.Join("+", _keys.Select(k => $"{k.KeyName}/{k.Location}"));
    }

    [Register("DcvCocoaShorcutKeyItem", true)]
    public class DcvCocoaShorcutKeyItem : NSObject
    {
        public DcvCocoaShorcutKeyItem(string name, DcvCocoaShortcutKeyboardLocation location)
        {
            KeyName = name;
            Location = location;
        }

        internal string KeyName { get; }

        internal DcvCocoaShortcutKeyboardLocation Location { get; }
    }
}
