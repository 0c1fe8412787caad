/*
 * On or off state of each lock key, passed to IKeyboardLockKeySyncAdapter as the new and the
 * existing states.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public class LockKeyStates
    {
        public bool CapsLock { get; set; }

        public bool NumLock { get; set; }

        public bool ScrollLock { get; set; }

        public bool Kana { get; set; }
    }
}
