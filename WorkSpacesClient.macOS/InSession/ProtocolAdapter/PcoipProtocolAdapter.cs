/*
 * Declares the PCoIP adapter's state: its collaborators, the delegates handed to the native SDK,
 * the prepared session resource, the metric tracker, the action that receives lock key states, and
 * flags for each phase of the connection.
 */
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public partial class PcoipProtocolAdapter
    {
        private const string vendorToken = "";

        /// <summary>
        /// These are readonly, so they are set once when the adapter is built and kept for its
        /// whole lifetime.
        /// </summary>
        private readonly IMacOsWindowManager _windowManager;
        private readonly IDevice _device;
        private readonly ProtocolMetricsCalculator _metricsHelper;

        // Kept in fields so that the delegates live as long as the SDK holds them.
        private readonly CsCallback_pcoip_client_connection_state_callback connectionStateCallback;
        private readonly CsCallback_pcoip_client_display_topology_callback2 topologyCallback;
        private readonly CsCallback_pcoip_client_display_buffer_set displayBufferUpdate;
        private readonly CsCallback_pcoip_client_cursor_callback cursorCallback;
        private readonly CsCallback_pcoip_client_keyboard_state_callback _keyboardStateCallback;

        private PreparedResource _provisionPcoipSessionResponse;
        private IInSessionMetricTracker _inSessionMetricTracker;
        /// <summary>
        /// Receives LockKeyStates values, the same type that PcoipKeyboardStateMapper produces.
        /// </summary>
        private Action<LockKeyStates> _updateWorkspaceLockKeyStatesAction;

        /// <summary>
        /// Every flag starts false when the adapter is created.
        /// </summary>
        private bool _isConnected;
        private bool _isShuttingDown;
        private bool _isReconnecting;
        private bool _isDisconnected;
        private bool _isInitialized;
        private bool _streamingSuccess;

        // The client sizes the agent's displays to its windows, so no scaling is applied.
        public bool UsesUniformScaling() => false;
    }
}
