/*
 * Contract for a protocol adapter's lifecycle: initializing, disconnecting, shutting down,
 * per-window cleanup and reading auto-reconnect state.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface ISetupProtocolAdapter
    {
        bool ShuttingDown { set; }

        void Initialize();

        Task DisconnectSession();

        void ShutDown();

        void CleanupResourcesForWindow(int index);

        AutoReconnectState GetAutoReconnectState();
    }
}
