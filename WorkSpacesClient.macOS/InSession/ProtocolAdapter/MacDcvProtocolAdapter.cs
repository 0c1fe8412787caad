/*
 * Drives one remote desktop session on macOS through the DCV Cocoa client bindings: it builds a
 * connection configuration from the broker resource, connects, and turns client callbacks into
 * window, dialog, metric and state changes. Initialize picks a path. With no extended endpoints it
 * connects straight away. Otherwise it probes every endpoint, and ProbeEndpointsCallback builds
 * the configuration from the reachable ones. Connection callbacks then walk a fallback chain: the
 * next endpoint, QUIC to WebSocket, timed reconnect retries, and finally UnableToConnect. After a
 * successful connection, SetupHandlers wires observers, keyboard options, shortcuts, WebAuthn and
 * idle warnings, and DisconnectionCallback takes them down again. It then either reconnects with
 * saved tokens or closes the session. The state shared across these steps is held in fields such
 * as the tokens, the retry counters and the cancellation source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.CommonGateways.Tracker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.macOS.InSession.Webauthn;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout;
using Foundation;
using Newtonsoft.Json;
using Photon.DataChannel.Messages;
using Thrift.Protocol;
using Thrift.Transport.Client;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.Services;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using DCVcocoabindings;
using Boolean = System.Boolean;
using CultureInfo = System.Globalization.CultureInfo;
using DateTime = System.DateTime;
using Environment = System.Environment;
using Exception = System.Exception;
using IOException = System.IO.IOException;
using IProtocolAdapter = WorkSpacesClient.Common.Protocol.ProtocolAdapter.IProtocolAdapter;
using Math = System.Math;
using MetricResult = WorkSpacesClient.Common.Services.Metrics.MetricResult;
using NSError = Foundation.NSError;
using NSObject = Foundation.NSObject;
using NSObservedChange = Foundation.NSObservedChange;
using NSUserNotification = Foundation.NSUserNotification;
using NSUserNotificationCenter = Foundation.NSUserNotificationCenter;
using ProbeEndpoint = DCVcocoabindings.DcvCocoaProbeEndpoint;
using String = System.String;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    /// <summary>
    /// Macos specific ProtocolAdapter to setup the WorkSpaces protocol session
    /// </summary>
    public class MacDcvProtocolAdapter : IProtocolAdapter, IKeyboardEventProtocolAdapter,
        IMouseEventProtocolAdapter, IProtocolSettingsAdapter, ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter,
        IKeyboardLockKeySyncAdapter, ISessionMetricsAdapter, IDisposable
    {
        /// <summary>
        /// Every display head sent in RequestTopology reports this fixed density, whatever the real
        /// monitor's density is.
        /// </summary>
        private const double DefaultPixelsPerInch = 96d;

        /// <summary>
        /// Raised only from the State setter, and only when the new value differs from the current
        /// one.
        /// </summary>
        public event EventHandler<ProtocolState> ProtocolStateChanged;
        /// <summary>
        /// Raised through OnRTTUpdated once after each successful connection, and again on every
        /// RoundTripTimeLatency poll.
        /// </summary>
        public event EventHandler<int> RTTUpdated;

        private readonly WorkSpacesClient.macOS.InSession.IMacOsWindowManager _windowManager;
        private readonly WorkSpacesClient.Common.Infrastructure.IDevice _device;
        private readonly IDcvAdapterFactory _dcvAdapterFactory;
        private readonly IDcvSessionFactory _dcvSessionFactory;
        private readonly IDcvConfigurationFactory _dcvConfigurationFactory;
        private readonly ITopologyMapper _topologyMapper;
        private readonly WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions.IToggleFullScreenMenuAction _fullscreenToggler;
        private readonly WorkSpacesClient.Common.UseCases.MenuUseCase.IDisconnectWorkspaceMenuAction _disconnectionTrigger;
        private readonly WorkSpacesClient.Common.Protocol.IProtocolMetricsCalculator _protocolMetricsCalculator;
        private readonly IDcvAVPluginFactory _dcvAVPluginFactory;
        /// <summary>
        /// Must be set before a connection succeeds: OnSuccessfulConnection calls Start on it and
        /// DisconnectionCallback calls Stop.
        /// </summary>
        internal WorkSpacesClient.Common.InSession.IInSessionMetricTracker MetricTracker { private get; set; }
        /// <summary>
        /// Must be set before Initialize, which otherwise logs an error and returns without
        /// connecting. Endpoints, tokens, ports, proxy settings and the session ID are all read
        /// from it.
        /// </summary>
        internal WorkSpacesClient.Common.Entity.PreparedDcvResource BrokerResource { private get; set; }
        /// <summary>
        /// Replaced by a new factory result on each endpoint fallback. The QUIC to WebSocket
        /// fallback instead changes transport, host, port and path on the existing object.
        /// </summary>
        private ConnectionConfiguration _connectionConfiguration;



        private DCVcocoabindings.DcvCocoaWebauthn _dcvWebauthn;
        /// <summary>
        /// Assigned by every DCVConnect call, so each retry or reconnect creates a new client.
        /// DisconnectionCallback disposes it before any reconnect is attempted.
        /// </summary>
        private DCVcocoabindings.DcvCocoaClient _dcvCocoaClient;
        /// <summary>
        /// Created once per Initialize and reused across reconnects. TriggerAutoReconnect
        /// overwrites its AuthToken with the saved reconnection token.
        /// </summary>
        private DCVcocoabindings.DcvCocoaSessionTarget _dcvsession;
        private IDcvAdapter _dcvAdapter;
        /// <summary>
        /// Reset in Initialize, so the streaming success metric and the login time stop happen once
        /// per Initialize, not once per reconnect.
        /// </summary>
        private bool _streamingStarted;
        private bool _shuttingDown;
        private DcvAVPlugin _avPlugin;
        /// <summary>
        /// Saved at disconnection so that the AV plugin created after a reconnect is given the same
        /// webcam name.
        /// </summary>
        private string _lastWebcamName;
        /// <summary>
        /// Maps each distinct probe (same target host and transport) to the extended endpoints that
        /// share it. ProbeEndpointsCallback removes entries as it uses them.
        /// </summary>
        private Dictionary<ProbeEndpoint, List<ExtendedDCVEndpoint>> _probeToExtendedDCVEndpoint;
        private IDisposable _connectionStatusObserver;
        private IDisposable _displayLayoutObserver;
        private IDisposable _smartcardObserver;
        /// <summary>
        /// The token provider, the custom channel handle and the token refresher are rebuilt on
        /// every successful connection or configuration change. DisconnectionCallback reads their
        /// latest tokens and then disposes the provider and the refresher.
        /// </summary>
        private WAdapter.ReconnectionTokenProvider _reconnectTokenProvider;
        private WAdapter.CustomChannelHandle _customHandle;
        private WAdapter.GatewayTokenRefresher _gwTokenRefresher;
        /// <summary>
        /// Maximum number of reconnect failures counted by ContinueReconnecting. The default of 240
        /// with the 5000 ms delay allows about 240 × 5 s = 1200 s of retries. GetReconnectInfo
        /// replaces it, and 0 turns auto reconnect off.
        /// </summary>
        private int AutoReconnectLimit = 240;
        private bool _disposed;
        /// <summary>
        /// Starts as the session AuthToken, may be replaced by the server's token from
        /// GetReconnectInfo, and is refreshed from the token provider at each disconnection.
        /// </summary>
        private string reconnectionToken;
        /// <summary>
        /// Taken from the broker resource, then from each new endpoint configuration, then from the
        /// gateway token refresher when the connection drops.
        /// </summary>
        private string gwToken;

        // Keeps track of how many times we detected a connection issue during the session (all non-disconnect just errors, e.g UDP)
        private int unsuccessfulConsecutiveConnections;

        /// <summary>
        /// Used both as the wait between reconnect attempts and as the divisor that turns the
        /// server's reconnect timeout in seconds into an attempt count.
        /// </summary>
        private const int AutoReconnectDelayMs = 5000;

        /// <summary>
        /// Created fresh in Initialize and cancelled by DisconnectSession. A cancelled token wakes
        /// the reconnect waits early and makes OnSuccessfulConnection end the session.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Counts consecutive layout callbacks whose head count did not match the local window
        /// count. It is reset to 0 after a layout is mapped successfully.
        /// </summary>
        private int requestTopologyRetryCount;
        private const int MAX_RETRY_LIMIT = 5;
        /// <summary>
        /// Set when layout retries run out. DisconnectionCallback then reports FailedMapTopology,
        /// whatever reason the client gave.
        /// </summary>
        private bool _failedTopologyMap;

        /// <summary>
        /// Kept as float so that the probe success rate division in ProbeEndpointsCallback yields a
        /// fraction rather than an integer.
        /// </summary>
        private float _numProbes;
        /// <summary>
        /// Counts endpoint fallbacks since Initialize and is emitted with the streaming metric.
        /// </summary>
        private int _fallbackCount;

        private ProtocolState _state;
        public ProtocolState State
        {
            get => _state;
            set
            {
                // Without this guard every repeated Streaming status or topology request would
                // raise ProtocolStateChanged again with the same value.
                if (_state == value)
                {
                    return;
                }
                _state = value;
                ProtocolStateChanged?.Invoke(this, _state);
            }
        }
        private readonly DialogService _dialogService;
        private readonly ISessionManager _sessionManager;

        public Action<NotifyLifecycleHookStatusMessage> NotifyLifeCycleHookStatusReceived;
        public Action<NotifyUserProfileLoadStatusMessage> NotifyUserProfileLoadStatusReceived;

        /// <summary>
        /// Only stores the dependencies. Nothing connects until BrokerResource and MetricTracker
        /// are assigned and Initialize is called.
        /// </summary>
        public MacDcvProtocolAdapter(WorkSpacesClient.macOS.InSession.IMacOsWindowManager wManager,
            WorkSpacesClient.Common.Infrastructure.IDevice device,
            IDcvAdapterFactory dcvAdapterFactory,
            IDcvSessionFactory dcvSessionFactory,
            IDcvConfigurationFactory dcvConfigurationFactory,
            ITopologyMapper topologyMapper,
            WorkSpacesClient.Common.Protocol.IProtocolMetricsCalculator protocolMetricsCalculator,
            IDcvAVPluginFactory dcvAVPluginFactory,
            WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions.IToggleFullScreenMenuAction fullscreenToggler,
            WorkSpacesClient.Common.UseCases.MenuUseCase.IDisconnectWorkspaceMenuAction disconnectTrigger,
            DialogService dialogService, ISessionManager sessionManager)
        {
            _windowManager = wManager;
            _device = device;
            _protocolMetricsCalculator = protocolMetricsCalculator;
            _topologyMapper = topologyMapper;
            _dcvConfigurationFactory = dcvConfigurationFactory;
            _dcvSessionFactory = dcvSessionFactory;
            _dcvAVPluginFactory = dcvAVPluginFactory;
            _dcvAdapterFactory = dcvAdapterFactory;
            _fullscreenToggler = fullscreenToggler;
            _disconnectionTrigger = disconnectTrigger;
            requestTopologyRetryCount = 0;
            _dialogService = dialogService;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Logging callback handed to the adapter factory. It converts the native date to DateTime
        /// and prefixes a non-empty domain, for example "audio - started".
        /// </summary>
        internal static void PrintDcvLog(string domain, NSDate nsDate, DcvCocoaLogLevel level, string message)
        {
            DateTime date = (DateTime)nsDate;
            if (!String.IsNullOrEmpty(domain))
            {
                message = domain + " - " + message;
            }
            Log.DcvLog(date, GetProtocolLogLevel(level), message);
        }

        /// <summary>
        /// Levels outside the four mapped cases fall through to ERROR, so unknown levels are never
        /// dropped as debug noise.
        /// </summary>
        private static ProtocolLogLevel GetProtocolLogLevel(DcvCocoaLogLevel level)
        {
            switch (level)
            {
                case DcvCocoaLogLevel.Debug:
                    return ProtocolLogLevel.DEBUG;
                case DcvCocoaLogLevel.Information:
                    return ProtocolLogLevel.INFO;
                case DcvCocoaLogLevel.Warning:
                    return ProtocolLogLevel.WARNING;
                case DcvCocoaLogLevel.Error:
                    return ProtocolLogLevel.ERROR;
            }
            return ProtocolLogLevel.ERROR;
        }

        /// <summary>
        /// Adapter log messages carry no timestamp, so the current UTC time is used in its place.
        /// </summary>
        internal static void PrintAdapterLog(WAdapter.LogLevel level, string message)
        {
            Log.DcvLog(DateTime.UtcNow, GetProtocolLogLevel(level), message);
        }

        private static ProtocolLogLevel GetProtocolLogLevel(WAdapter.LogLevel level)
        {
            switch (level)
            {
                case WAdapter.LogLevel.Debug:
                    return ProtocolLogLevel.DEBUG;
                case WAdapter.LogLevel.Information:
                    return ProtocolLogLevel.INFO;
                case WAdapter.LogLevel.Warning:
                    return ProtocolLogLevel.WARNING;
                case WAdapter.LogLevel.Error:
                    return ProtocolLogLevel.ERROR;
            }
            return ProtocolLogLevel.ERROR;
        }

        /// <summary>
        /// Handles the connect result when extended endpoints are in use. On success it records the
        /// endpoint and resets the failure count. On failure it tries, in order, a delayed
        /// reconnect retry, then the next endpoint for authentication or transport errors, and
        /// otherwise ends the attempt with UnableToConnect.
        /// </summary>
        private void ExtendedEndpointConnectionCallback(NSError connectionError)
        {
            if (connectionError == null)
            {
                Log.Info("Connection established to DCV WorkSpace endpoint {endpoint}, session ID: {sessionID}, is reconnection: {isReconnection}",
                    _connectionConfiguration.CurrentEndpoint.ToString(), BrokerResource.SessionId, State == ProtocolState.Reconnecting);
                // The endpoint stays on the current session until DisconnectionCallback clears it
                // after a final disconnect.
                _sessionManager.CurrentSession.DcvConnectionEndpoint = _connectionConfiguration.CurrentEndpoint;
                OnSuccessfulConnection();
                // Only a success resets the counter. Failures therefore add up across reconnect
                // attempts until the limit is reached.
                unsuccessfulConsecutiveConnections = 0;
            }
            else
            {
                // The native error code is cast to the bindings' enum so that it can be checked
                // against the reconnect and transport error sets.
                DCVcocoabindings.DcvCocoaConnectionErrorCode code = (DcvCocoaConnectionErrorCode)connectionError.Code;
                // If we are currently reconnecting we continue trying
                if (State == ProtocolState.Reconnecting && ContinueReconnecting(code))
                {
                    Log.Error("Unable to connect with endpoint {endpoint} ({code}: {connectionError}), session ID: {sessionID}, is reconnection: true",
                        _connectionConfiguration.CurrentEndpoint.ToString(), code, connectionError, BrokerResource.SessionId);
                    Log.Info("Attempting another reconnect after {AutoReconnectDelayMs} ms", AutoReconnectDelayMs);
                    // Blocks the callback thread for up to 5000 ms, and returns early if
                    // DisconnectSession cancels the token. The check that follows then skips the
                    // retry and falls through to the handling below.
                    _cancellationTokenSource.Token.WaitHandle.WaitOne(AutoReconnectDelayMs);
                    if (!_cancellationTokenSource.IsCancellationRequested)
                    {
                        DCVConnect();
                        return;
                    }
                }
                // Reached when the state is not reconnecting, the reconnect limit is used up, the
                // code cannot be retried, or the wait was cancelled. Authentication and transport
                // failures move on to the next endpoint.
                if (code == DcvCocoaConnectionErrorCode.AuthenticationError || IsTransportError(code))
                {
                    if (_connectionConfiguration.RemainingEndpoints.Count > 0)
                    {
                        try
                        {
                            Log.Error("Unable to connect with endpoint {endpoint} ({code}: {connectionError}), session ID: {sessionID}, is reconnection: false",
                                _connectionConfiguration.CurrentEndpoint.ToString(), code, connectionError, BrokerResource.SessionId);
                            // The new configuration is built only from the failed configuration's
                            // RemainingEndpoints. The chain stops when that list is empty or when
                            // Create throws InvalidOperationException.
                            _connectionConfiguration = _dcvConfigurationFactory.Create(BrokerResource, _connectionConfiguration.RemainingEndpoints);
                            // Each configuration carries its own gateway token, and the custom
                            // channel array is rebuilt because the new configuration starts
                            // without the reconnect channel.
                            gwToken = _connectionConfiguration.GwToken;
                            SetReconnectProviderCustomChannel();
                            Log.Info("Falling back to next endpoint: {endpoint}", _connectionConfiguration.CurrentEndpoint.ToString());
                            _fallbackCount++;
                            DCVConnect();
                        }
                        catch (InvalidOperationException e)
                        {
                            // A factory failure ends the attempt with the original connection
                            // error, not with the exception.
                            Log.Error("Unable to connect: {e}", e);
                            UnableToConnect(connectionError);
                        }
                    }
                    else
                    {
                        UnableToConnect(connectionError);
                    }
                }
                else
                {
                    UnableToConnect(connectionError);
                }
            }
        }

        /// <summary>
        /// Handles the connect result for the legacy path. A QUIC failure under AUTO or QUIC_UDP is
        /// first downgraded to WebSocket over the TCP gateway. After that comes the reconnect
        /// retry, and then UnableToConnect.
        /// </summary>
        private void LegacyEndpointConnectionCallback(NSError connectionError)
        {
            if (connectionError == null)
            {
                OnSuccessfulConnection();
                unsuccessfulConsecutiveConnections = 0;
            }
            else
            {
                DCVcocoabindings.DcvCocoaConnectionErrorCode code = (DCVcocoabindings.DcvCocoaConnectionErrorCode)connectionError.Code;
                if (code == DCVcocoabindings.DcvCocoaConnectionErrorCode.AuthenticationError || IsTransportError(code))
                {
                    // Handle fallback from quiche to websocket
                    if (BrokerResource.DCVTransportType == DcvTransportType.AUTO || BrokerResource.DCVTransportType == DcvTransportType.QUIC_UDP)
                    {
                        // The downgrade happens once: after the switch TransportSelection is
                        // WebSocket, so a second failure skips this block.
                        if (_connectionConfiguration.TransportSelection == DCVcocoabindings.DcvCocoaTransportSelection.QuicUdp)
                        {
                            Log.Error("Unable to connect using QUIC. Falling back to websocket");
                            _connectionConfiguration.TransportSelection = DCVcocoabindings.DcvCocoaTransportSelection.WebSocket;
                            _connectionConfiguration.Host = BrokerResource.DcvTcpGatewayHost;
                            _connectionConfiguration.WebPort = BrokerResource.TcpPort.Value;
                            // A trailing slash is trimmed and a null path becomes empty. For
                            // example "/gateway/" becomes "/gateway".
                            _connectionConfiguration.WebUrlPath = BrokerResource.DCVTcpGatewayPath?.TrimEnd('/') ?? "";
                            DCVConnect();
                            return;
                        }
                    }
                }
                
                // If we are currently reconnecting we continue trying
                if (State == ProtocolState.Reconnecting && ContinueReconnecting(code))
                {
                    // Same delay and cancellation logic as the extended path: wait up to 5000 ms,
                    // then reconnect unless DisconnectSession has cancelled.
                    Log.Error($"Unable to reconnect {code} : ({connectionError}). Attempting another reconnect after {AutoReconnectDelayMs}ms");
                    _cancellationTokenSource.Token.WaitHandle.WaitOne(AutoReconnectDelayMs);
                    if (!_cancellationTokenSource.IsCancellationRequested)
                    {
                        DCVConnect();
                        return;
                    }
                }
                UnableToConnect(connectionError);
            }
        }

        /// <summary>
        /// Four codes count as transport errors. ConnectionCreationFailed is among them, so it
        /// triggers endpoint or transport fallback, but ContinueReconnecting does not retry on it.
        /// </summary>
        private bool IsTransportError(DcvCocoaConnectionErrorCode code)
        {
            return code == DcvCocoaConnectionErrorCode.ConnectionTimeout
                   || code == DcvCocoaConnectionErrorCode.ConnectionFailed
                   || code == DcvCocoaConnectionErrorCode.Unknown
                   || code == DcvCocoaConnectionErrorCode.ConnectionCreationFailed;
        }

        /// <summary>
        /// Final failure path. It maps ConnectionLimitReached and QuicUnsupported to their own
        /// disconnect reasons and every other code to Error. It then closes the in-session window,
        /// sets Disconnected and emits a metric with the raw code.
        /// </summary>
        private void UnableToConnect(NSError connectionError)
        {
            DcvCocoaConnectionErrorCode code = (DcvCocoaConnectionErrorCode)connectionError.Code;
            Log.Error("Unable to connect {code} : ({connectionError}).", code, connectionError);
            DisconnectReason disconnectReason;
            switch (code)
            {
                case DcvCocoaConnectionErrorCode.ConnectionLimitReached:
                    disconnectReason = DisconnectReason.RemoteLimitHit;
                    break;
                case DcvCocoaConnectionErrorCode.QuicUnsupported:
                    disconnectReason = DisconnectReason.NoAvailableProtocols;
                    break;
                default:
                    disconnectReason = DisconnectReason.Error;
                    break;
            }
            _windowManager.CloseInSession(disconnectReason, connectionError.ToString());
            State = ProtocolState.Disconnected;
            Metric.EmitDisconnectMetric((int)code, "2.0.0.11", WorkSpacesClient.Common.Entity.Protocols.DCV);
        }

        /// <summary>
        /// Runs after every successful connect, including reconnects. It reads the reconnect
        /// policy, builds the token provider and the gateway token refresher, wires the client,
        /// reports RTT, and asks for a display layout on the main thread.
        /// </summary>
        private void OnSuccessfulConnection()
        {
            Log.Debug("Connected succesfully!");
            // A disconnect requested while the connect was in progress wins: the new connection is
            // closed at once instead of being set up.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                Log.Info("Connection succeeded but disconnect was requested, ending session...");
                ((ISetupProtocolAdapter)this).DisconnectSession();
                return;
            }
            MetricTracker.Start();
            // Must run before the token provider is built, so that a reconnect token sent by the
            // server replaces the initial one.
            GetReconnectInfo(_dcvCocoaClient.Info.ServerExtensionData);
            _reconnectTokenProvider = new WAdapter.ReconnectionTokenProvider(reconnectionToken, _dcvCocoaClient, _customHandle, PrintAdapterLog);
            _gwTokenRefresher = new WAdapter.GatewayTokenRefresher(_connectionConfiguration.Host, _connectionConfiguration.WebPort, GetProxyForWAdapter(), _dcvsession.SessionId, gwToken, PrintAdapterLog);
            _gwTokenRefresher.NewTokenAvailable += OnNewGatewayTokenAvailable;
            SetupHandlers();
            // A missing client, info or statistics gives an initial RTT of 0.
            OnRTTUpdated((int)(_dcvCocoaClient?.Info?.Statistics?.Latency ?? 0));

            // The layout response comes back through the display layout observer that
            // SetupHandlers registered just above. The window and topology calls run on the main
            // thread.
            _windowManager.ExecuteOnMainThread(() =>
                {
                    // if we were reconnecting, make sure the window is visible
                    _windowManager.EndReconnectSession();
                    ((ITopologyUpdateProtocolAdapter)this).RequestTopology();
                }
            );
        }

        /// <summary>
        /// Pushes each refreshed gateway token into the live client's extension data. Nothing
        /// happens if no client exists at that moment.
        /// </summary>
        private void OnNewGatewayTokenAvailable(object sender, string token)
        {
            if (_dcvCocoaClient != null)
            {
                _dcvCocoaClient.ExtensionData = token;
            }
        }

        /// <summary>
        /// Reads reconnect policy from the server's JSON extension data. Empty, null or missing
        /// reconnectInfo leaves the current limit unchanged. If reconnectInfo is present, the limit
        /// is first set to 0 and stays 0 unless reconnectEnabled is true.
        /// </summary>
        private void GetReconnectInfo(string serverExtensionData)
        {
            if (String.IsNullOrEmpty(serverExtensionData))
            {
                Log.Info("Server extension data is null or empty");
                return;
            }
            dynamic serverExtensionDataDict = JsonConvert.DeserializeObject(serverExtensionData);
            if (serverExtensionDataDict == null)
            {
                Log.Info("Deserialized server extension data is null");
                return;
            }

            if (!serverExtensionDataDict.ContainsKey("reconnectInfo"))
            {
                Log.Info("Server extension data does not contain reconnect info");
                return;
            }
            AutoReconnectLimit = 0;
            var reconnectInfo = serverExtensionDataDict.GetValue("reconnectInfo");
            if (reconnectInfo.ContainsKey("reconnectEnabled") && reconnectInfo.GetValue("reconnectEnabled").ToObject<bool>())
            {
                if (reconnectInfo.ContainsKey("reconnectTimeout"))
                {
                    // For example, reconnectTimeout 600 gives 600 × 1000 / 5000 + 1 = 121 allowed
                    // failures. With reconnectTimeout 0 the result is 1.
                    AutoReconnectLimit = (reconnectInfo.GetValue("reconnectTimeout").ToObject<int>() * 1000 / AutoReconnectDelayMs) + 1;
                }
                if (reconnectInfo.ContainsKey("reconnectToken"))
                {
                    reconnectionToken = reconnectInfo.GetValue("reconnectToken").ToObject<string>();
                }
            }
        }
        /// <summary>
        /// Builds the proxy for the token refresher from the broker's proxy settings. NoProxy gives
        /// an empty proxy, ManualProxy an HTTP proxy with default credentials, and anything else
        /// the system proxy.
        /// </summary>
        private System.Net.IWebProxy GetProxyForWAdapter()
        {
            try
            {
                var proxy = BrokerResource.ProxySettings;
                switch (proxy?.ProxyType)
                {
                    case ProxyType.NoProxy:
                        return System.Net.GlobalProxySelection.GetEmptyWebProxy();
                    case ProxyType.ManualProxy:
                        return new System.Net.WebProxy(new Uri($"http://{proxy.ProxyAddress}:{proxy.ProxyPort}")) { UseDefaultCredentials = true };
                    default:
                        // Also reached when ProxySettings is null, because the null-conditional
                        // switch value is then null.
                        return System.Net.WebRequest.GetSystemWebProxy();
                }
            }
            catch (Exception e)
            {
                // Any failure while building the proxy, such as an address that does not form a
                // valid Uri, falls back to no proxy.
                Log.Error("Unable to parse proxy settings. Using no proxy: " + e.Message);
                return System.Net.GlobalProxySelection.GetEmptyWebProxy();
            }
        }
        /// <summary>
        /// Only timeout, failed and unknown codes count toward the limit. With a limit of 121,
        /// failures 1 to 121 keep retrying and failure 122 returns false. Any other code returns
        /// false without counting.
        /// </summary>
        private bool ContinueReconnecting(DCVcocoabindings.DcvCocoaConnectionErrorCode code)
        {
            Boolean isReconnectableError = false;
            switch (code)
            {
                case DCVcocoabindings.DcvCocoaConnectionErrorCode.ConnectionTimeout:
                case DCVcocoabindings.DcvCocoaConnectionErrorCode.ConnectionFailed:
                case DCVcocoabindings.DcvCocoaConnectionErrorCode.Unknown:
                    isReconnectableError = true;
                    break;
            }
            if (isReconnectableError)
            {
                unsuccessfulConsecutiveConnections++;
                return unsuccessfulConsecutiveConnections <= AutoReconnectLimit;
            }
            return false;
        }

        /// <summary>
        /// Tears down everything that SetupHandlers and OnSuccessfulConnection created, then either
        /// starts an auto reconnect or maps the client's reason to a disconnect reason and closes
        /// the session.
        /// </summary>
        private void DisconnectionCallback(DCVcocoabindings.DcvCocoaDisconnectionReason dcvDisconnectReason)
        {
            Log.Debug("Disconnection callback: {dcvDisconnectReason}", dcvDisconnectReason);
            MetricTracker.Stop();
            _windowManager.DeleteCtrlAltDelHandler();
            // The latest tokens are copied out before the provider and the refresher are disposed,
            // so that a reconnect uses tokens refreshed during the session.
            reconnectionToken = _reconnectTokenProvider.AuthenticationToken;
            gwToken = _gwTokenRefresher.GatewayToken;
            // Read before DisposeObservers disposes the AV plugin.
            _lastWebcamName = _avPlugin._attachedWebcam?.Name;
            _reconnectTokenProvider.Dispose();
            _gwTokenRefresher.NewTokenAvailable -= OnNewGatewayTokenAvailable;
            _gwTokenRefresher.Dispose();
            (_windowManager.Settings as SettingsInteractor).SettingsSaved -= OnKeySettingsChangedEvent;
            DisposeObservers();
            DeleteKeyboardShortcuts();
            // The old client is disposed before TriggerAutoReconnect, because DCVConnect assigns a
            // new one.
            _dcvCocoaClient.Dispose();
            if (TriggerAutoReconnect(dcvDisconnectReason))
            {
                return;
            }

            WorkSpacesClient.Common.Protocol.DisconnectReason disconnectReason;
            // Exceeded concurrent connections, user disconnect or logoff, and idle timeout each
            // get their own reason. Every other client reason becomes Error.
            if (dcvDisconnectReason == DCVcocoabindings.DcvCocoaDisconnectionReason.ExceedMaxConcurrentConnections)
            {
                disconnectReason = DisconnectReason.SessionsExceeded;
            }
            else if (dcvDisconnectReason == DcvCocoaDisconnectionReason.UserDisconnected ||
                     dcvDisconnectReason == DcvCocoaDisconnectionReason.Logoff)
            {
                disconnectReason = DisconnectReason.ReceivedExit;
            }
            else if (dcvDisconnectReason == DcvCocoaDisconnectionReason.IdleTimeout)
            {
                disconnectReason = DisconnectReason.Timeout;
            }
            else
            {
                disconnectReason = DisconnectReason.Error;
            }

            string disconnectMessage = dcvDisconnectReason.ToString();
            long reason = (int)dcvDisconnectReason;
            // A topology mapping failure replaces the client's reason in both the window close and
            // the metric, so the user sees the layout mismatch message.
            if (_failedTopologyMap)
            {
                disconnectReason = DisconnectReason.FailedMapTopology;
                reason = (int)DisconnectReason.FailedMapTopology;
                disconnectMessage = "Mismatched local and remote display layout.";
            }
            _windowManager.CloseInSession(disconnectReason, disconnectMessage);
            State = ProtocolState.Disconnected;
            // Cleared only on a final disconnect. A reconnect keeps the endpoint until the next
            // success sets it again.
            _sessionManager.CurrentSession.DcvConnectionEndpoint = null;
            Metric.EmitDisconnectMetric(reason, "2.0.0.11", Protocols.DCV);
        }

        /// <summary>
        /// Reconnects only after a network issue, when the limit is above 0 and a reconnection
        /// token exists. A policy that sets the limit to 0 therefore turns reconnection off.
        /// </summary>
        private bool TriggerAutoReconnect(DCVcocoabindings.DcvCocoaDisconnectionReason e)
        {
            if (e != DCVcocoabindings.DcvCocoaDisconnectionReason.NetworkIssue)
            {
                return false;
            }
            if (AutoReconnectLimit == 0 || String.IsNullOrEmpty(reconnectionToken))
            {
                Log.Info("Auto reconnect has been disabled by policy.");
                return false;
            }
            // The overlay is shown first. OnSuccessfulConnection ends it through
            // EndReconnectSession once a connect succeeds.
            ShowReconnectOverlay();
            Log.Info("Reconnecting session: " + _dcvsession.SessionId);
            State = ProtocolState.Reconnecting;
            // The next connect authenticates with the saved reconnection token instead of the
            // original one.
            _dcvsession.AuthToken = reconnectionToken;
            // A new custom channel handle is needed because the previous provider was disposed in
            // DisconnectionCallback.
            SetReconnectProviderCustomChannel();
            DCVConnect();
            return true;
        }

        private void ShowReconnectOverlay()
        {
            _windowManager.ExecuteOnMainThread(() =>
            {
                _windowManager.BeginReconnectSession();
            });
        }

        /// <summary>
        /// Called after each successful connect. If the client or its display is missing it returns
        /// before any observer, plugin, settings or shortcut is registered.
        /// </summary>
        private void SetupHandlers()
        {
            if (_dcvCocoaClient == null)
            {
                Log.Warning("Dcv connection object is null");
                return;
            }
            if (_dcvCocoaClient.Display == null)
            {
                Log.Warning("Dcv connection display object is null");
                return;
            }

            // Key-value observers on the client's status, display layout and smartcard status.
            // Their handles are kept so that DisposeObservers can remove them.
            _connectionStatusObserver = _dcvCocoaClient.AddObserver("status", NSKeyValueObservingOptions.New, (change) => OnConnectionStatusChanged(change));
            _displayLayoutObserver = _dcvCocoaClient.AddObserver("display.layout", NSKeyValueObservingOptions.New, (change) => OnConnectionLayoutChanged(change));
            _smartcardObserver = _dcvCocoaClient.AddObserver("smartcard.smartcardStatus", NSKeyValueObservingOptions.New, (change) => OnSmartcardStatusChanged(change));
            // The plugin gets the webcam name saved at the last disconnection, or null on the
            // first connection.
            _avPlugin = (DcvAVPlugin)_dcvAVPluginFactory.Create(_dcvCocoaClient, _lastWebcamName);
            
            (_windowManager.Settings as SettingsInteractor).SettingsSaved += OnKeySettingsChangedEvent;
            // While the key settings are still at their defaults, the command key choice comes
            // from the older stored preference. Once they have been changed, the current settings
            // decide.
            bool cmdToCtrlRemapEnabled;
            if (_windowManager.Settings.IsKeySettingsDefault)
            {
                cmdToCtrlRemapEnabled = IsOldCmdToCtrlEnabled();
            }
            else
            {
                cmdToCtrlRemapEnabled = IsCmdToCtrlEnabled();
            }
            // Modifier maps the command key to Ctrl in the session, and Forwarding passes it
            // through unchanged. The option key follows the same pattern for Alt.
            _dcvCocoaClient.Keyboard.SetCommandKeyMode(cmdToCtrlRemapEnabled ? DcvCocoaCommandKeyMode.Modifier : DcvCocoaCommandKeyMode.Forwarding);
            _dcvCocoaClient.Pointer.SetControlClickAsRightClick(IsControlRightClickEnabled());
            _dcvCocoaClient.Keyboard.SetOptionKeyMode(IsOptionToAltEnabled() ? DcvCocoaOptionKeyMode.Modifier : DcvCocoaOptionKeyMode.Forwarding);
            SetupKeyboardShortcuts();
            SetupWebauthnHandlers();
            RegisterIdleWarningHandler();
        }
        /// <summary>
        /// The client calls this with the UTC disconnect time when an idle warning starts, and with
        /// null when the warning is withdrawn.
        /// </summary>
        private void RegisterIdleWarningHandler()
        {
            _dcvCocoaClient.RegisterIdleWarningHandler((disconnectTime) =>
            {
                // The disconnect time is passed in UTC. Need to convert to local time
                // We are using UTC since it's available in the HLF plugin, and we just want to calculate the seconds difference
                if (disconnectTime != null)
                {
                    // Worked example: a disconnect time 30.2 s away rounds up to 31 s. A time
                    // already past gives a negative value, which is clamped to 0, and then no
                    // dialog is shown.
                    DateTime newDate = (DateTime)disconnectTime;
                    DateTime currentTime = DateTime.UtcNow;
                    TimeSpan difference = newDate - currentTime;
                    int totalSeconds = (int)Math.Ceiling(difference.TotalSeconds);
                    int newTime = Math.Max(0, totalSeconds);
                    if (newTime > 0)
                    {
                        _dialogService.ShowDialog<IdleDisconnectTimeoutController, IdleDisconnectTimeoutPresenter, IIdleDisconnectTimeoutPresenterInput, IIdleDisconnectTimeoutPresenterOutput>(
                        false,
                        (vm, p) =>
                        {
                            vm.SetRemainingTime(newTime);
                        }, false);
                        ShowSystemNotification();
                        Log.Info("You'll be disconnected due to inactivity at " + newTime.ToString());
                    }
                }
                else
                {
                    // Closes every open dialog, not only the idle warning.
                    _dialogService.CloseAllDialogs();
                }
            });
        }
        /// <summary>
        /// Show a system notification on the top right of the screen to make users aware of the idle notification
        /// </summary>
        private void ShowSystemNotification() {
            // Delivers a notification with the default sound through the user notification center,
            // so the idle warning is noticed even when the window is not in front.
            NSUserNotification notification = new NSUserNotification
            {
                Title = LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_TITLE,
                InformativeText = LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_GENERIC_MESSAGE,
                SoundName = NSUserNotification.NSUserNotificationDefaultSoundName
            };

            NSUserNotificationCenter notificationCenter = NSUserNotificationCenter.DefaultUserNotificationCenter;

            notificationCenter.DeliverNotification(notification);
        }

        /// <summary>
        /// Reacts only to the Streaming status. The first time after Initialize it records success,
        /// tells the window manager and stops the login timer, and every time it sets Connected.
        /// </summary>
        private void OnConnectionStatusChanged(NSObservedChange change)
        {
            var dcvClientStatus = (DCVcocoabindings.DcvCocoaClientStatus)((NSNumber)change.NewValue).UInt32Value;
            Log.Debug($"DCV Protocol Streaming Status changed to: {dcvClientStatus}");
            if (dcvClientStatus == DcvCocoaClientStatus.Streaming)
            {
                if (!_streamingStarted)
                {
                    Log.Info("DCV WorkSpace StreamingSuccess");
                    EmitStreamingMetric(MetricResult.SUCCESS);
                    _streamingStarted = true;
                    _windowManager.OnStreamingStarted();
                    LoginTimeTracker.Stop();

                    // Send Ctrl-Alt-Del if the blob has no username/password
                    if (BrokerResource?.AuthBlob == "{}")
                    {
                        SendCtrlAltDel();
                    }
                }
                // Repeated Streaming updates or a return from WindowMove set Connected again. The
                // State setter ignores the value if it is unchanged.
                State = ProtocolState.Connected;
            }
        }

        /// <summary>
        /// Emits the streaming result with port, transport and host. The port is the QUIC port for
        /// QuicUdp and the web port otherwise. Gateway type and IP version are added only when an
        /// extended endpoint is in use.
        /// </summary>
        private void EmitStreamingMetric(MetricResult result)
        {
            string host = _connectionConfiguration.Host;
            string transportType = _connectionConfiguration.TransportSelection.ToString().ToUpper();
            string port = _connectionConfiguration.TransportSelection == DcvCocoaTransportSelection.QuicUdp ?
                                            _connectionConfiguration.QuicPort.ToString() : _connectionConfiguration.WebPort.ToString();
            var dimensions = new KeyValuePair<Dimension, string>[] {
                new KeyValuePair<Dimension, string>(Dimension.PORT, port),
                new KeyValuePair<Dimension, string>(Dimension.TRANSPORTTYPE, transportType),
                new KeyValuePair<Dimension, string>(Dimension.HOST, host)
            };

            if (_connectionConfiguration.CurrentEndpoint != null)
            {
                string gatewayType = _connectionConfiguration.CurrentEndpoint.gatewayType.ToString().ToUpper();
                string ipVersion = _connectionConfiguration.CurrentEndpoint.ipVersion.ToString().ToUpper();
                // The array grows from 3 to 5 entries, and the two new slots at the end take
                // gateway type and IP version.
                Array.Resize(ref dimensions, dimensions.Length + 2);
                dimensions[dimensions.Length - 2] = new KeyValuePair<Dimension, string>(Dimension.GATEWAYTYPE, gatewayType);
                dimensions[dimensions.Length - 1] = new KeyValuePair<Dimension, string>(Dimension.IPVERSION, ipVersion);
            }

            Metric.Emit(Operation.STREAMINGMETRIC, result, dimensions);
            // Sent as a separate metric so that the fallback count is reported even when it is 0.
            Metric.Emit(Operation.STREAMINGMETRIC, MetricName.FALLBACK_COUNT, _fallbackCount);
        }
        private void SendCtrlAltDel()
        {
            Log.Debug("Sending Ctrl+Alt+Del");
            _dcvCocoaClient.Keyboard.SendSAS();
        }

        /// <summary>
        /// Maps the server's layout onto local windows. It ignores callbacks while disconnecting or
        /// disconnected, or when the layout is null. A head count that differs from the window
        /// count is retried up to five times before the session closes.
        /// </summary>
        private void OnConnectionLayoutChanged(NSObservedChange change)
        {
            if (State == ProtocolState.Disconnecting || State == ProtocolState.Disconnected)
            {
                Log.Debug("Layout changed callback when connection is not available");
                return;
            }
            DcvCocoaDisplayLayout displayLayout = (DcvCocoaDisplayLayout)change.NewValue;
            if (displayLayout == null)
            {
                Log.Warning("OnConnectionLayoutChanged called, but layout is null");
                return;
            }
            Log.Debug("DCV ConnectionLayout changed");
            // Example: the server reports 1 head while 2 windows are open. Mismatches 1 to 5
            // request a new topology, and the sixth closes the session with FailedMapTopology.
            if (displayLayout.Heads.Length != _windowManager.GetInsessionWindowCount())
            {
                if (requestTopologyRetryCount < MAX_RETRY_LIMIT)
                {
                    // Adding this as sometimes this error is thrown due to Snap-to-Fit action and sometimes it's an actual error.
                    requestTopologyRetryCount++;
                    Log.Warning($"Number of heads and actual window count is different ({displayLayout.Heads.Length}, expected: {_windowManager.GetInsessionWindowCount()}). Requesting another topology (RequestCount: {requestTopologyRetryCount}, MaxRetryCount: {MAX_RETRY_LIMIT})");
                    ((ITopologyUpdateProtocolAdapter)this).RequestTopology();
                    return;
                }
                _failedTopologyMap = true;
                _windowManager.CloseInSession(DisconnectReason.FailedMapTopology, "Mismatched local and remote display layout.");
                State = ProtocolState.Disconnected;
                Metric.EmitDisconnectMetric((int)DisconnectReason.FailedMapTopology, "2.0.0.11", WorkSpacesClient.Common.Entity.Protocols.DCV);
                return;
            }
            // The mapped topologies are stored for metrics and used to reorder windows before the
            // heads are bound to content views.
            List<Topology> topologies = _topologyMapper.DisplayHeadToTopology(displayLayout.Heads);
            _protocolMetricsCalculator.LatestTopology = topologies;
            _windowManager.RealignWindowOrderBasedOnRetrievedTopologies(topologies);

            // Head i is bound to the content view of window i, which relies on the window order
            // that was realigned just above.
            DcvCocoaDisplayMapping[] displayMappings = new DcvCocoaDisplayMapping[topologies.Count];
            for (int windowIndex = 0; windowIndex < topologies.Count; windowIndex++)
            {
                displayMappings[windowIndex] = new DcvCocoaDisplayMapping(_windowManager.GetContentViewAt(windowIndex), (uint)windowIndex);
            }
            // Reset before mapping is tried, so a map error logged below does not count toward the
            // head-count retry limit.
            requestTopologyRetryCount = 0;
            if (!_dcvCocoaClient.Display.Map(displayMappings, out NSError mapError))
            {
                Log.Error($"Unable to map displays: {mapError}");
            }
            // The Ctrl+Alt+Del handler is installed after each mapping and removed in
            // DisconnectionCallback.
            _windowManager.SetCtrlAltDelHandler(SendCtrlAltDel);
        }

        /// <summary>
        /// Smartcards are attached when the smartcard channel reports that streaming is active.
        /// Other statuses are only logged.
        /// </summary>
        private void OnSmartcardStatusChanged(NSObservedChange change)
        {
            var dcvClientStatus = (DCVcocoabindings.DcvCocoaStreamingStatus)((NSNumber)change.NewValue).UInt32Value;
            Log.Debug($"Smartcard Status changed to: {dcvClientStatus}");
            if (dcvClientStatus == DcvCocoaStreamingStatus.StreamingActive)
            {
                Log.Debug("Attaching smartcards");
                _dcvCocoaClient.Smartcard.Attach();
            }
        }

        /// <summary>
        /// Runs when settings are saved and applies the saved values directly, without the fallback
        /// to the older preference that SetupHandlers uses.
        /// </summary>
        private void OnKeySettingsChangedEvent(object sender, EventArgs args)
        {
            _dcvCocoaClient.Keyboard?.SetCommandKeyMode(IsCmdToCtrlEnabled() ? DcvCocoaCommandKeyMode.Modifier : DcvCocoaCommandKeyMode.Forwarding);
            _dcvCocoaClient.Pointer?.SetControlClickAsRightClick(IsControlRightClickEnabled());
            _dcvCocoaClient.Keyboard?.SetOptionKeyMode(IsOptionToAltEnabled() ? DcvCocoaOptionKeyMode.Modifier : DcvCocoaOptionKeyMode.Forwarding);
        }

        /// <summary>
        /// An unset preference counts as enabled.
        /// </summary>
        private bool IsCmdToCtrlEnabled()
        {
            if (_windowManager.Settings.CmdToCtrlEnabled == null)
            {
                return true;
            }
            return (bool)_windowManager.Settings.CmdToCtrlEnabled;
        }

        /// <summary>
        /// Reads the older remap preference from a named user defaults suite. When the key is
        /// absent remapping defaults to on. When it is present, only the value 1 enables it.
        /// </summary>
        private bool IsOldCmdToCtrlEnabled()
        {
            string bundleId = "com.amazon.Amazon WorkSpaces Client";
            string key = "remap_cmd_to_ctrl";
            NSUserDefaults defaults = new NSUserDefaults(bundleId, NSUserDefaultsType.SuiteName);
            bool remapCmdToCtrl = true;
            if (defaults.ValueForKey(new NSString(key)) != null) // The client sets this key. Only when it's not set, we want to default to remap
            {
                remapCmdToCtrl = defaults.IntForKey(key) == 1;
            }
            return remapCmdToCtrl;
        }

        /// <summary>
        /// An unset preference counts as enabled, so Control-click acts as a right click by
        /// default.
        /// </summary>
        private bool IsControlRightClickEnabled()
        {
            if (_windowManager.Settings.RightClickShortcutEnabled == null)
            {
                return true;
            }
            return (bool)_windowManager.Settings.RightClickShortcutEnabled;
        }

        private bool IsOptionToAltEnabled()
        {
            return _windowManager.Settings.OptionToAltEnabled;
        }

        /// <summary>
        /// Routes WebAuthn requests both ways: client requests open window manager dialogs, and the
        /// dialogs' answers are passed back through the four methods handed over at the end.
        /// </summary>
        private void SetupWebauthnHandlers()
        {
            Log.Debug("Setting up webauthn handlers");

            _dcvWebauthn = _dcvCocoaClient.Webauthn;
            RegisterTouchHandler();
            RegisterPinHandler();
            RegisterPinSetupHandler();
            RegisterConfirmationHandler();
            RegisterCredentialHandler();
            RegisterCompletionHandler();

            _windowManager.SetWebauthnHandlers(SetWebauthnPin, ConfirmWebauthnRequest, SetSelectedCredential, CancelWebauthnRequest);
        }

        /// <summary>
        /// Each of the three touch request types is shown with its matching dialog type. Any other
        /// type is only logged, and no dialog appears.
        /// </summary>
        private void RegisterTouchHandler()
        {
            _dcvWebauthn.RegisterWebauthnTouchHandler((
                requestType,
                relayingParty) =>
                {
                    switch (requestType)
                    {
                        case DcvCocoaWebauthnTouchRequestType.DeviceSelection:
                            _windowManager.ShowWebauthnTouchRequestDialog(TouchRequestType.DeviceSelection, relayingParty);
                            break;
                        case DcvCocoaWebauthnTouchRequestType.Verification:
                            _windowManager.ShowWebauthnTouchRequestDialog(TouchRequestType.Verification, relayingParty);
                            break;
                        case DcvCocoaWebauthnTouchRequestType.Finish:
                            _windowManager.ShowWebauthnTouchRequestDialog(TouchRequestType.Finish, relayingParty);
                            break;
                        default:
                            Log.Warning("Unknown Webauthn touch request type");
                            break;
                    }
                });
        }

        /// <summary>
        /// Forwards the retry flag and the remaining attempt count to the PIN dialog.
        /// </summary>
        private void RegisterPinHandler()
        {
            _dcvWebauthn.RegisterWebauthnPinHandler((
                retry,
                attemptsRemaining) =>
                {
                    _windowManager.ShowWebauthnPinRequestDialog(retry, attemptsRemaining);
                });
        }

        private void RegisterPinSetupHandler()
        {
            _dcvWebauthn.RegisterWebauthnPinSetupHandler(() =>
                {
                    _windowManager.ShowWebauthnPinSetupDialog();
                });
        }

        private void RegisterConfirmationHandler()
        {
            _dcvWebauthn.RegisterWebauthnConfirmationHandler((
                username,
                relayingParty) =>
                {
                    _windowManager.ShowWebauthnConfirmationRequestDialog(username, relayingParty);
                });
        }

        private void RegisterCredentialHandler()
        {
            _dcvWebauthn.RegisterWebauthnCredentialSelectionHandler((
                userProfiles,
                relayingParty) =>
                {
                    _windowManager.ShowWebauthnCredentialSelectionDialog(userProfiles, relayingParty);
                });
        }

        private void RegisterCompletionHandler()
        {
            _dcvWebauthn.RegisterWebauthnCompleteRequestHandler(() =>
                {
                    _windowManager.WebauthnCompleteOperation();
                });
        }

        /// <summary>
        /// The PIN, confirmation, credential index and cancel calls are all forwarded to the
        /// current client's WebAuthn object, which SetupWebauthnHandlers refreshes on each
        /// connection.
        /// </summary>
        private void SetWebauthnPin(string pin)
        {
            _dcvWebauthn.SetWebauthnPin(pin);
        }

        private void CancelWebauthnRequest()
        {
            _dcvWebauthn.CancelWebauthnOperation();
        }

        private void ConfirmWebauthnRequest()
        {
            _dcvWebauthn.ConfirmWebauthnOperation();
        }

        private void SetSelectedCredential(int index)
        {
            _dcvWebauthn.SetSelectedCredential(index);
        }

        /// <summary>
        /// Registers Ctrl+Alt+Enter to toggle full screen and Ctrl+Alt+F12 to disconnect, each only
        /// when the matching action was injected.
        /// </summary>
        private void SetupKeyboardShortcuts()
        {
            Log.Debug("Setting up keyboard shortcuts");

            if (_fullscreenToggler != null)
            {
                RegisterCtrlAltShortcut("Enter", _fullscreenToggler.ToggleFullScreenMode);
                Log.Debug("Registered toggle fullscreen shortcut");
            }

            if (_disconnectionTrigger is not null)
            {
                RegisterCtrlAltShortcut("F12", _disconnectionTrigger.DisconnectWorkspace);
                Log.Debug("Registered disconnect session shortcut");
            }
        }

        /// <summary>
        /// Builds a three-key shortcut from the standard-location Control and Alt keys plus the
        /// given key, and runs the callback when the client reports it.
        /// </summary>
        private void RegisterCtrlAltShortcut(string key, Action callback)
        {
            _dcvCocoaClient.Keyboard.RegisterShortcut(new DcvCocoaShortcut(
                    new DcvCocoaShorcutKeyItem("Control", DcvCocoaShortcutKeyboardLocation.Standard),
                    new DcvCocoaShorcutKeyItem("Alt", DcvCocoaShortcutKeyboardLocation.Standard),
                    new DcvCocoaShorcutKeyItem(key, DcvCocoaShortcutKeyboardLocation.Standard)),
                    () => { callback(); });
        }

        /// <summary>
        /// Both shortcuts are unregistered whether or not they were registered.
        /// </summary>
        private void DeleteKeyboardShortcuts()
        {
            UnregisterCtrlAltShortcut("Enter");
            UnregisterCtrlAltShortcut("F12");
        }

        /// <summary>
        /// Builds the same key combination as RegisterCtrlAltShortcut so that the client can find
        /// the registration to remove.
        /// </summary>
        private void UnregisterCtrlAltShortcut(string key)
        {
            _dcvCocoaClient.Keyboard.UnregisterShortcut(new DcvCocoaShortcut(
                    new DcvCocoaShorcutKeyItem("Control", DcvCocoaShortcutKeyboardLocation.Standard),
                    new DcvCocoaShorcutKeyItem("Alt", DcvCocoaShortcutKeyboardLocation.Standard),
                    new DcvCocoaShorcutKeyItem(key, DcvCocoaShortcutKeyboardLocation.Standard)));
        }

        bool ISetupProtocolAdapter.ShuttingDown { set => _shuttingDown = value; }

        bool IProtocolAdapter.SafeTerminateAfterExit => true;

        /// <summary>
        /// Reports four screens as the maximum for this protocol.
        /// </summary>
        int IProtocolSettingsAdapter.MaxNumberOfScreens => 4;

        /// <summary>
        /// A WEBTRANSPORT client shows the QUIC label. Any other transport, or no client yet, shows
        /// the WebSocket label.
        /// </summary>
        string IProtocolSettingsAdapter.ConnectionType => _dcvCocoaClient?.Info?.TransportType == DcvCocoaTransportType.WEBTRANSPORT ? "(Quic/UDP)" : "(WebSocket/TCP)";

        string IProtocolAdapter.Name => "DCV";
        IAVPlugin IProtocolAdapter.AVPlugin => _avPlugin;

        void ISetupProtocolAdapter.CleanupResourcesForWindow(int index)
        {
            // No cleanup required for this protocol
        }

        /// <summary>
        /// Cancellation comes first so that a pending reconnect wait or an in-progress connect
        /// stops. Without a client, only the token is cancelled and the state is not changed.
        /// </summary>
        Task ISetupProtocolAdapter.DisconnectSession()
        {
            _cancellationTokenSource.Cancel();
            if (_dcvCocoaClient != null)
            {
                State = ProtocolState.Disconnecting;
                _dcvCocoaClient.Disconnect();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always reports reconnect as disabled. The reconnection in this class runs through
        /// TriggerAutoReconnect and does not read this value.
        /// </summary>
        AutoReconnectState ISetupProtocolAdapter.GetAutoReconnectState()
        {
            return new AutoReconnectState()
            {
                ReconnectEnabled = false
            };
        }

        void ISetupProtocolAdapter.ShutDown()
        {
        }
    
        /// <summary>
        /// Initialize the ConnectionConfiguration object and create the DCVSession
        /// to connect to the remote server
        /// </summary>
        void ISetupProtocolAdapter.Initialize()
        {
            // Resets the per-connection flags, creates the adapter and the session, and takes the
            // initial tokens. It then either connects directly or probes endpoints first,
            // depending on whether extended endpoints were supplied.
            if (BrokerResource is null)
            {
                Log.Error($"Missing resources to initialize. Broker resource = {BrokerResource}");
                return;
            }
            // State moves from Connecting to Authenticating before any connect starts. Streaming
            // later moves it to Connected.
            State = ProtocolState.Connecting;
            _streamingStarted = false;
            _failedTopologyMap = false;
            _fallbackCount= 0;
            // A new source each time, so that a cancel from an earlier session does not block this
            // one.
            _cancellationTokenSource = new CancellationTokenSource();
            _dcvAdapter = _dcvAdapterFactory.Create(PrintDcvLog);
            _dcvsession = _dcvSessionFactory.Create(BrokerResource);
            gwToken = BrokerResource.GatewayToken;
            
            // whatever reconnect token is set in the session object now is always used for reconnect later on
            reconnectionToken = _dcvsession.AuthToken;
            Log.Info("ExtendedDCVEndpoints: " + String.Join(", ", BrokerResource.ExtendedDCVEndpoints));
            State = ProtocolState.Authenticating;
            // Checking for extended DCV endpoints
            if (BrokerResource.ExtendedDCVEndpoints.Count == 0)
            {
                // No extended endpoint information, connect as before
                DCVConnectLegacyEndpoints();
            }
            else
            {
                // Extended DCV endpoint information, probe endpoints and attempt to connect after
                DCVConnectExtendedEndpoints();
            }
        }

        /// <summary>
        /// Turns the probes reported as reachable into endpoints, emits the probe success rate, and
        /// connects. It falls back to all endpoints when none are reachable, and to the legacy path
        /// when the configuration cannot be built.
        /// </summary>
        void ProbeEndpointsCallback(ProbeEndpoint[] reachableEndpointProbes)
        {
            List<ExtendedDCVEndpoint> reachableEndpoints = new();
            foreach (var probe in reachableEndpointProbes)
            {
                // Get the corresponding ExtendedDCVEndpoint for the ProbeEndpoint
                var matchingProbe = _probeToExtendedDCVEndpoint.Keys.FirstOrDefault(key =>
                    key.TargetHost == probe.TargetHost && key.TransportType == probe.TransportType);

                // A probe that was not sent by this client is logged and skipped.
                if (matchingProbe == null)
                {
                    Log.Warning("Probe {TargetHost}:{TransportType} does not exist in client list",
                        probe.TargetHost, probe.TransportType);
                    continue;
                }

                // Each reachable probe adds at most one endpoint, the first one still in its list.
                // Endpoints that share a probe are used only if the same probe is reported again.
                var extendedDCVEndpoint = _probeToExtendedDCVEndpoint[matchingProbe].FirstOrDefault();

                if (extendedDCVEndpoint != null)
                {
                    reachableEndpoints.Add(extendedDCVEndpoint);
                    _probeToExtendedDCVEndpoint[matchingProbe].Remove(extendedDCVEndpoint);
                }
            }

            Log.Debug("Reachable endpoints after probing:");
            foreach (var endpoint in reachableEndpoints)
            {
                Log.Info("Reachable endpoint: {endpoint}, session ID: {sessionID}", endpoint.ToString(), BrokerResource.SessionId);
            }

            // Example: 3 reachable endpoints out of 4 probes gives 3 / 4 × 100 = 75. With no
            // probes the rate is 0.
            float probeSuccessRate = _numProbes > 0 ? reachableEndpoints.Count / _numProbes * 100.0f : 0.0f;
            Metric.Emit(Operation.STREAMINGMETRIC, MetricName.SUCCESS, probeSuccessRate);

            // Trying every endpoint still gives the connection a chance when probing failed but
            // the endpoints work.
            if (reachableEndpoints.Count == 0)
            {
                Log.Warning("No endpoints are reachable. A connection may not be able to be established.");
                // Add all of the endpoints so that there is an endpoint to try to connect to
                reachableEndpoints = new List<ExtendedDCVEndpoint>(BrokerResource.ExtendedDCVEndpoints.ToArray());
            }

            try
            {
                _connectionConfiguration = _dcvConfigurationFactory.Create(BrokerResource, reachableEndpoints);
                gwToken = _connectionConfiguration.GwToken;
                SetReconnectProviderCustomChannel();
                Log.Info("Attempting connection to endpoint {endpoint}", _connectionConfiguration.CurrentEndpoint.ToString());
                DCVConnect();
            }
            catch (InvalidOperationException e)
            {
                // Clearing the extended endpoints also makes DCVConnect choose the legacy callback
                // for this attempt and for every later retry.
                Log.Error("Unable to attempt a connection: {e}", e);
                BrokerResource.ExtendedDCVEndpoints = new List<ExtendedDCVEndpoint>();
                DCVConnectLegacyEndpoints();
            }
        }

        /// <summary>
        /// Starts an asynchronous connect with the current configuration and session. The callback
        /// type follows from whether extended endpoints exist. Every call replaces the stored
        /// client.
        /// </summary>
        private void DCVConnect()
        {
            Log.Info("Initializing session: " + BrokerResource.SessionId);
            // Application resources get the extra data channel. It relies on _customHandle, which
            // SetReconnectProviderCustomChannel set earlier.
            if(BrokerResource.ResourceType == DcvResourceType.Application)
            {
                AddDataChannelToConnectionConfiguration();
            }
            // Resetting ExtendedDCVEndpoints in ProbeEndpointsCallback's error path switches later
            // calls to the legacy callback.
            if (BrokerResource.ExtendedDCVEndpoints.Count == 0)
            {
                // No extended endpoint information, connect as before.
                _dcvCocoaClient = _dcvAdapter.ConnectAsync(_connectionConfiguration, _dcvsession, gwToken, DisconnectionCallback, LegacyEndpointConnectionCallback);
            }
            else
            {
                if(_connectionConfiguration.CurrentEndpoint != null)
                {
                    Log.Error("Attempting to establish connection to DCV WorkSpace endpoint \"{endpoint}\", session ID: {sessionID}, is reconnection: {isReconnection}",
                        _connectionConfiguration.CurrentEndpoint.ToString(), BrokerResource.SessionId, State == ProtocolState.Reconnecting);
                }

                // There is extended endpoint information with the Workspace.
                _dcvCocoaClient = _dcvAdapter.ConnectAsync(_connectionConfiguration, _dcvsession, gwToken, DisconnectionCallback, ExtendedEndpointConnectionCallback);
            }
        }
        /// <summary>
        /// Adds a custom data channel next to the reconnect token channel. Incoming messages are
        /// copied from native memory and decoded. Any failure while building the channel only logs
        /// a warning and keeps the previous channels.
        /// </summary>
        private void AddDataChannelToConnectionConfiguration()
        {
            try
            {
                DcvCocoaCustomChannel newChannel = new DcvCocoaCustomChannel
                {
                    Namespace = "photon",
                    Name = "PhotonMessageChannel",
                    MessageHandler = (message) =>
                    {
                        // The native buffer is copied into a managed array before decoding, so
                        // parsing never reads native memory directly.
                        byte[] rawData = new byte[message.Length];
                        Marshal.Copy(message.Bytes, rawData, 0, Convert.ToInt32(message.Length));
                        ParseDataChannelMessages(rawData);
                    },
                    StatusHandler = (status) =>
                    {
                        Log.Info($"WorkSpaces Data channel Status updated: {status}");
                    }
                };
                // The reconnect token channel stays at the front of the new array. The array
                // replaces the one SetReconnectProviderCustomChannel created.
                _connectionConfiguration.CustomChannels = new DcvCocoaCustomChannel[] {_customHandle.customChannel, newChannel };
            }
            catch(Exception e)
            {
                Log.Warning("Unable to add data channel to the connection configuration: " + e.Message);
            }
        }

        /// <summary>
        /// Decodes one Thrift JSON message from the payload and dispatches the two supported status
        /// types. Other types are logged and ignored. Any decode failure, including the timeout,
        /// ends as a warning.
        /// </summary>
        private void ParseDataChannelMessages(byte[] payload)
        {
            try
            {
                // Create a protocol with transport
                TJsonProtocol protocol = new TJsonProtocol(new TMemoryBufferTransport(payload, new Thrift.TConfiguration()));

                // Read message from protocol
                var message = new ServerMessage();
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                {
                    // The read is bounded to 10 seconds. A cancelled wait throws, and the catch
                    // below turns that into a warning.
                    message.ReadAsync(protocol, cts.Token).Wait(cts.Token);
                }

                Log.Info($"WorkSpaces Data Channel Message Received. Message Type: {message.MessageType}");

                switch (message.MessageType)
                {
                    case ServerMessageType.NotifyUserProfileLoadStatus:
                        Log.Info($"NotifyUserProfileLoadStatus Message received from the Data Channel. Message: {message.NotifyUserProfileLoadStatusMessage}");
                        NotifyUserProfileLoadStatus(message.NotifyUserProfileLoadStatusMessage);
                        break;
                    case ServerMessageType.NotifyLifecycleHookStatus:
                        Log.Info($"NotifyLifecycleHookStatus Message received from the Data Channel. Message: {message.NotifyLifecycleHookStatusMessage}");
                        NotifyLifeCycleHookStatus(message.NotifyLifecycleHookStatusMessage);
                        break;
                    default:
                        Log.Info($"Received message of type: {message.MessageType}. Ignoring this as it is not supported on this version of WorkSpaces client");
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.Warning("Unable to parse data channel message: " + ex.Message);
            }
        }
        /// <summary>
        /// Only IN_PROGRESS changes the UI, by showing the script-running text. The other statuses
        /// are only logged.
        /// </summary>
        private void NotifyLifeCycleHookStatus(NotifyLifecycleHookStatusMessage message)
        {
            switch (message.HookStatus)
            {
                case LifecycleHookStatus.SUCCESS:
                    Log.Info("Successfully executed session scripts.");
                    break;
                case LifecycleHookStatus.IN_PROGRESS:
                    StartTransitionViewWithTextMessage(LocalizedStrings.SESSION_SCRIPTS_EXECUTING);
                    break;
                case LifecycleHookStatus.TIMED_OUT:
                    Log.Warning("Executing the session scripts timed out, proceeding with the default settings");
                    break;
                case LifecycleHookStatus.FAILED:
                    Log.Warning("Failed executing the session scripts, proceeding with the default settings");
                    break;
                default:
                    Log.Warning($"Unhandled LifeCycleStatusMessage: {message.HookStatus}");
                    break;
            }

        }

        /// <summary>
        /// Only IN_PROGRESS shows the profile-loading text in the transition view. The other
        /// statuses are only logged.
        /// </summary>
        private void NotifyUserProfileLoadStatus(NotifyUserProfileLoadStatusMessage message)
        {
            switch (message.UserProfileLoadStatus)
            {
                case UserProfileLoadStatus.SUCCESS:
                    Log.Info("Successfully loaded user profile.");
                    break;
                case UserProfileLoadStatus.IN_PROGRESS:
                    StartTransitionViewWithTextMessage(LocalizedStrings.USER_PROFILE_LOADING);
                    break;
                case UserProfileLoadStatus.TIMED_OUT:
                    Log.Warning("Loading user profile timed out, proceeding with the default settings");
                    break;
                case UserProfileLoadStatus.FAILED:
                    Log.Warning("Failed loading the user profile, proceeding with the default settings");
                    break;
                default:
                    Log.Warning($"Unhandled user profile load status: {message.UserProfileLoadStatus}");
                    break;
            }
        }
        /// <summary>
        /// The text is shown only when the window manager is the concrete macOS type. Otherwise the
        /// call does nothing.
        /// </summary>
        private void StartTransitionViewWithTextMessage(string message)
        {
            try
            {
                (_windowManager as MacOsWindowManager)?.UpdateInSessionTransitionViewMessage(message);
            }
            catch (Exception e)
            {
                Log.Warning("Unable to update the transition view text", e);
            }
        }
        /// <summary>
        /// Builds a probe for each extended endpoint and groups endpoints with the same host, port
        /// and transport under one probe key. It then starts the asynchronous probe, whose result
        /// arrives in ProbeEndpointsCallback.
        /// </summary>
        private void DCVConnectExtendedEndpoints()
        {
            Log.Info("Attempting connection with extended endpoint information.");
            _probeToExtendedDCVEndpoint = new Dictionary<ProbeEndpoint, List<ExtendedDCVEndpoint>>();
            var probeEndpoints = new List<ProbeEndpoint>();

            foreach (ExtendedDCVEndpoint extendedDCVEndpoint in BrokerResource.ExtendedDCVEndpoints)
            {
                Log.Info("Supported endpoint: \"hostname: {0}, transport: {1}, port: {2}, gatewayType: {3}, ipVersion: {4}, additionalEndpointAttributes: {5}\", session ID: {6}",
                    extendedDCVEndpoint.hostname, extendedDCVEndpoint.transport, extendedDCVEndpoint.port, extendedDCVEndpoint.gatewayType, extendedDCVEndpoint.ipVersion,
                    extendedDCVEndpoint.additionalEndpointAttributes, BrokerResource.SessionId);

                // A transport that equals the HTTP gateway type name in any case, such as "http",
                // is probed as WebSocket. Every other value is probed as WebTransport.
                DcvCocoaTransportType transportType = extendedDCVEndpoint.transport.ToUpper(CultureInfo.InvariantCulture) == DcvGatewayType.HTTP.ToString() ? DcvCocoaTransportType.WEBSOCKET : DcvCocoaTransportType.WEBTRANSPORT;

                var endpointProbe = new ProbeEndpoint($"{extendedDCVEndpoint.hostname}:{extendedDCVEndpoint.port}", transportType);
                probeEndpoints.Add(endpointProbe);

                // Check if there is already a corresponding endpoint probe, since typically there can be multiple ExtendedDCVEndpoint objects that can map to a single endpoint probe
                var expectedExtendedDCVEndpoint = _probeToExtendedDCVEndpoint.Keys
                    .FirstOrDefault(key => key.TargetHost == endpointProbe.TargetHost && key.TransportType == endpointProbe.TransportType);

                // If an endpoint already exists, add the current ExtendedDCVEndpoint to that list
                if (expectedExtendedDCVEndpoint != null)
                {
                    _probeToExtendedDCVEndpoint[expectedExtendedDCVEndpoint].Add(extendedDCVEndpoint);
                }
                else
                {
                    // This is a new probe and corresponding endpoint, add a new entry with a new list
                    _probeToExtendedDCVEndpoint[endpointProbe] = new() { extendedDCVEndpoint };
                }
            }
            // Counts one probe per endpoint, including endpoints that share a probe key. For
            // example, 3 endpoints with 2 distinct keys still give 3 probes.
            _numProbes = probeEndpoints.Count;
            _dcvAdapter.ProbeEndpoints(probeEndpoints.ToArray(), ProbeEndpointsCallback);
        }

        /// <summary>
        /// Builds the configuration from the broker resource alone, with no endpoint list, then
        /// adds the reconnect channel and connects.
        /// </summary>
        private void DCVConnectLegacyEndpoints()
        {
            Log.Info("Attempting connection with legacy endpoint information.");
            _connectionConfiguration = _dcvConfigurationFactory.Create(BrokerResource, null);
            SetReconnectProviderCustomChannel();
            DCVConnect();
        }

        /// <summary>
        /// Each call creates a new handle and replaces the whole channel array, dropping any data
        /// channel that was added before.
        /// </summary>
        private void SetReconnectProviderCustomChannel()
        {
            _customHandle = WAdapter.ReconnectionTokenProvider.CreateCustomChannelHandle();
            _connectionConfiguration.CustomChannels = new DcvCocoaCustomChannel[] { _customHandle.customChannel };
        }

        /// <summary>
        /// Returns the list unchanged: no screen location adjustment is done for this protocol.
        /// </summary>
        List<Topology> ITopologyUpdateProtocolAdapter.AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies)
        {
            return topologies;
        }

        /// <summary>
        /// Used to update window/monitor configuration at the server end.
        /// </summary>
        void ITopologyUpdateProtocolAdapter.RequestTopology()
        {
            // Without a client display there is nowhere to send the layout, so the request is
            // skipped and the state is left as it is.
            if (_dcvCocoaClient?.Display is null)
            {
                Log.Warning("DCV Connection is not present. Cannot request topology.");
                return;
            }
            // Set before the validity checks. From Connected it becomes WindowMove. From any other
            // state, including WindowMove, it becomes WindowSizing.
            State = State == ProtocolState.Connected ? ProtocolState.WindowMove : ProtocolState.WindowSizing;
            List<Topology> topologies = _windowManager.GetProtocolTopologies();
            if (topologies.Count == 0)
            {
                Log.Warning("No valid screen areas available for topology update, skipping");
                return;
            }
            if (topologies.Any(s => s.ScreenArea == null))
            {
                Log.Error("Topologies has invalid ScreenArea set as null, skipping");
                return;
            }

            DcvCocoaDisplayHead[] arrayOfDCVDisplayHead = new DcvCocoaDisplayHead[topologies.Count];
            // Positions are shifted so that the smallest X and Y become 0. Example: screens at X =
            // -1440 and X = 0 are sent at X = 0 and X = 1440.
            int minX = topologies.Select(s => s.ScreenArea.X).Min();
            int minY = topologies.Select(s => s.ScreenArea.Y).Min();
            for (int i = 0; i < topologies.Count; i++)
            {
                Topology t = topologies[i];
                // Get current head values as a scaled value and normalized to have "primary" display at 0,0.
                arrayOfDCVDisplayHead[i] =
                    new DcvCocoaDisplayHead(
                            $"screen{i}",
                            t.IsPrimary,
                            (uint)Math.Max((t.ScreenArea.X - minX), 0),
                            (uint)Math.Max((t.ScreenArea.Y - minY), 0),
                            (uint)t.ScreenArea.Width,
                            (uint)t.ScreenArea.Height,
                            (uint)DefaultPixelsPerInch);
                Log.Debug($"head[{i}]: (X,Y) = ({arrayOfDCVDisplayHead[i].X}, {arrayOfDCVDisplayHead[i].Y}), dimensions = ({arrayOfDCVDisplayHead[i].Width}, {arrayOfDCVDisplayHead[i].Height})");
            }

            // High DPI streaming mode uses GPU scaling. Otherwise images are shown unscaled.
            _dcvCocoaClient.Display.ImageScaling = _windowManager.IsHighDpiStreamingMode() ? DcvCocoaScaling.GpuScaling : DcvCocoaScaling.Unscaled;
            Log.Debug($"Set scaling to {_dcvCocoaClient.Display.ImageScaling}");

            // The layout object is disposed as soon as the request has been made. The server's
            // answer arrives in OnConnectionLayoutChanged.
            using (var displayLayout = new DcvCocoaDisplayLayout(arrayOfDCVDisplayHead))
            {
                _dcvCocoaClient.Display.RequestLayout(displayLayout);
            }
        }

        bool ITopologyUpdateProtocolAdapter.UsesUniformScaling()
        {
            return true;
        }

        /// <summary>
        /// Reports completion in the Connected or WindowMove state. The latency is the client's
        /// connect-to-first-frame time, or 0 when statistics are missing.
        /// </summary>
        bool ISessionMetricsAdapter.IsSsigCompleted(out long latency)
        {
            latency = _dcvCocoaClient?.Info?.Statistics?.ConnectToFirstFrameDuration ?? 0;
            return State == ProtocolState.Connected || State == ProtocolState.WindowMove;
        }

        bool ISessionMetricsAdapter.IsStreaming(out long latency)
        {
            latency = _dcvCocoaClient?.Info?.Statistics?.ConnectToFirstFrameDuration ?? 0;
            return State == ProtocolState.Connected || State == ProtocolState.WindowMove;
        }

        private void OnRTTUpdated(int rtt)
        {
            RTTUpdated?.Invoke(this, rtt);
        }

        /// <summary>
        /// Each poll also raises RTTUpdated, and the value is narrowed to int for the event.
        /// </summary>
        long ISessionMetricsAdapter.RoundTripTimeLatency()
        {
            long latency = _dcvCocoaClient?.Info?.Statistics?.Latency ?? 0;
            OnRTTUpdated((int)latency);
            return latency;
        }

        /// <summary>
        /// Returns 0 when no metrics calculator was injected.
        /// </summary>
        long ISessionMetricsAdapter.GetToplogySize()
        {

            return _protocolMetricsCalculator?.TopologiesSize ?? 0;
        }

        /// <summary>
        /// Returns 0 when no client or statistics are available.
        /// </summary>
        long ISessionMetricsAdapter.GetFPS()
        {
            return _dcvCocoaClient?.Info?.Statistics?.Fps ?? 0;
        }

        void IMouseEventProtocolAdapter.SendMouseEvent(int x, int y, System.Drawing.Rectangle agentPerceivedRect, WorkSpacesClient.Common.Protocol.ProtocolAdapter.MouseAdapter.MouseButtonPressedState mouseButtonPressedState, WorkSpacesClient.Common.Protocol.ProtocolAdapter.MouseAdapter.MouseButtonChanged buttonChanged)
        {
        }

        void IMouseEventProtocolAdapter.SendMouseMoveEvent(int x, int y, System.Drawing.Rectangle Frame, WorkSpacesClient.Common.Protocol.ProtocolAdapter.MouseAdapter.MouseButtonPressedState currentState)
        {
        }

        void IKeyboardEventProtocolAdapter.ScanCodeDown(uint scancode, bool isExtended)
        {
        }

        void IKeyboardEventProtocolAdapter.ScanCodeUp(uint scancode, bool isExtended)
        {
        }

        bool IKeyboardEventProtocolAdapter.SetKeyboardLanguage(string language)
        {
            // not supported for mac agent.
            return true;
        }

        void IKeyboardEventProtocolAdapter.UnicodeDown(char unicodeCharacter)
        {
        }

        void IKeyboardEventProtocolAdapter.UnicodeUp(char unicodeCharacter)
        {
        }

        void IKeyboardEventProtocolAdapter.VirtualKeyCodeDown(int keycode)
        {
        }

        void IKeyboardEventProtocolAdapter.VirtualKeyCodeUp(int keycode)
        {
        }

        void IKeyboardLockKeySyncAdapter.SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action)
        {
            //noop
        }

        void IKeyboardLockKeySyncAdapter.SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates)
        {
            //noop
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposal removes only the observers and the AV plugin. The client itself is disposed in
        /// DisconnectionCallback. Repeated calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                DisposeObservers();
            }

            _disposed = true;
        }

        /// <summary>
        /// Called from both DisconnectionCallback and Dispose. The null-conditional calls skip
        /// observers or a plugin that were never created, for example when SetupHandlers returned
        /// early.
        /// </summary>
        private void DisposeObservers()
        {
            Log.Debug("Disposing observers");
            _connectionStatusObserver?.Dispose();
            _displayLayoutObserver?.Dispose();
            _smartcardObserver?.Dispose();
            _avPlugin?.Dispose();
        }
    }
}
