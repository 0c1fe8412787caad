/*
 * Contract for syncing Caps, Num, Scroll and Kana lock states, with a callback for state updates.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IKeyboardLockKeySyncAdapter
    {
        void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action);

        void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates);
    }
}
