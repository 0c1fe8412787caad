/*
 * Mutable flag holder returned by ISetupProtocolAdapter.GetAutoReconnectState.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public class AutoReconnectState
    {
        public bool ReconnectEnabled { get; set; }
    }
}
