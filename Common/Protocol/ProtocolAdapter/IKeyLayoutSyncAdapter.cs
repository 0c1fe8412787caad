/*
 * Contract for sending a keyboard layout through a keyboard protocol adapter, optionally forced.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IKeyLayoutSyncAdapter
    {
        void SendLayout(IKeyboardEventProtocolAdapter keyboardAdapter, bool force);
    }
}
