/*
 * Names the four lock keys that LockKeyStates tracks as flags.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public enum LockKey
    {
        CapsLock,
        NumLock,
        ScrollLock,
        Kana
    }
}
