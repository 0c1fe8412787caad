/*
 * Connection and window states that an IProtocolAdapter reports through ProtocolStateChanged.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public enum ProtocolState
    {
        Disconnected,
        Connecting,
        Authenticating,
        Connected,
        Reconnecting,
        Disconnecting,
        WindowMove,
        WindowSizing,
        network_jitter
    }
}
