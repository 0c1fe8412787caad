/*
 * BeginUseCase fills the screen header, asks the gateway to start the workspace and polls it once
 * a second while the reply is in a transitional state, then records a WorkspaceSession on the
 * session manager and routes by protocol. One cancellation source, cancelled by CancelOperation or
 * Dispose, stops the calls and waits. Gateway failures route to a sign-in error or show an error
 * on this screen, and a workspace that settles in any state other than AVAILABLE is shown as a
 * failure.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    // Starts or resumes the signed-in user's workspace (with the progress bar while it starts), then streams it over
    // DCV or hands it to PCoIP session provisioning, by the workspace's protocol.
    public class PrepareWorkspacePresenter : PresenterBase<IPrepareWorkspacePresenterOutput>, IPrepareWorkspacePresenterInput
    {
        /// <summary>
        /// Polling has no count limit; it runs until the state leaves StartingStates, a call fails
        /// or the token is cancelled.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// States treated as still changing; any other state ends polling, and only AVAILABLE goes
        /// on to streaming.
        /// </summary>
        private static readonly string[] StartingStates = { "PENDING", "STARTING", "REBOOTING", "REBUILDING", "MODIFYING", "STOPPING" };

        private readonly IPrepareWorkspaceRouter _router;
        private readonly IPrepareWorkspaceGateway _gateway;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsInteractor _settingsInteractor;
        /// <summary>
        /// One source shared by every gateway call and delay; once cancelled it stays cancelled.
        /// </summary>
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        public PrepareWorkspacePresenter(IPrepareWorkspaceRouter router, IPrepareWorkspaceGateway gateway, ISessionManager sessionManager,
            ISettingsInteractor settingsInteractor)
        {
            _router = router;
            _gateway = gateway;
            _sessionManager = sessionManager;
            _settingsInteractor = settingsInteractor;
        }

        public override async Task BeginUseCase()
        {
            // Only the first registration is shown; null when none exist.
            var registrationCode = _settingsInteractor.GetRegistrations().FirstOrDefault()?.RegistrationCode;
            Output.SetTitle(LocalizedStrings.PREPARE_WORKSPACE_TITLE);
            Output.SetUsername(_sessionManager.UserName);
            Output.SetRegistrationCode(registrationCode);
            Output.HideActionButtonsAndLinks();
            Output.SetCancelButton();

            WorkspaceStartResponse response;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the Output calls after
                // each await run where they did before it.
                response = await _gateway.StartWorkspaceAsync(_sessionManager.AuthToken, _cancellation.Token).ConfigureAwait(true);
                // The progress bar starts only if the first reply is still changing; an already
                // AVAILABLE workspace routes at once.
                if (StartingStates.Contains(response.Workspace.State))
                {
                    Output.StartProgressBar(_sessionManager.UserName, registrationCode);
                }
                while (StartingStates.Contains(response.Workspace.State))
                {
                    Log.Info("Workspace {0} is {1}: waiting for it", response.Workspace.WorkspaceId, response.Workspace.State);
                    // A cancel during the wait throws an OperationCanceledException out of
                    // Task.Delay.
                    await Task.Delay(PollInterval, _cancellation.Token).ConfigureAwait(true);
                    response = await _gateway.StartWorkspaceAsync(_sessionManager.AuthToken, _cancellation.Token).ConfigureAwait(true);
                }
            }
            catch (OperationCanceledException) when (_cancellation.IsCancellationRequested)
            {
                // The filter admits only cancellations of this presenter's own token;
                // CancelOperation has already navigated away, so nothing more is shown.
                Log.Info("Preparing the workspace was cancelled");
                return;
            }
            catch (PrepareWorkspaceException e)
            {
                ShowFailure(e);
                return;
            }

            var workspace = response.Workspace;
            // Polling has ended, so the state is outside StartingStates; anything but AVAILABLE is
            // shown as a generic failure.
            if (workspace.State != "AVAILABLE")
            {
                Log.Error("Workspace {0} cannot be streamed in state {1}", workspace.WorkspaceId, workspace.State);
                ShowError(LocalizedStrings.PREPARE_WORKSPACE_FAILED);
                return;
            }
            // Checked just before routing so a presenter disposed during the last await does not
            // navigate.
            if (IsDisposed)
            {
                return;
            }

            // Only "WSP" means DCV; every other value, null included, goes to PCoIP.
            var protocol = workspace.Protocol == "WSP" ? Protocols.DCV : Protocols.Pcoip;
            // SessionId comes from the Dcv part of the reply and is null when that part is absent.
            _sessionManager.CurrentSession = new WorkspaceSession
            {
                StreamableResource = new StreamableResource { ResourceId = workspace.WorkspaceId, Protocol = protocol },
                SessionId = response.Dcv?.SessionId
            };
            Log.Info("Workspace {0} is available over {1}", workspace.WorkspaceId, protocol);
            if (protocol == Protocols.DCV)
            {
                // ToDcvResource reads response.Dcv directly, so a WSP reply needs its Dcv part.
                _router.NavigateToDcvStreamingUseCase(ToDcvResource(response.Dcv));
            }
            else
            {
                // PCoIP provisioning gets the same auth token that started the workspace as its
                // session token.
                _router.NavigateToPcoipSessionProvisionUseCase(new PcoipAllocatedResource
                {
                    WorkspaceId = workspace.WorkspaceId,
                    SessionToken = _sessionManager.AuthToken,
                    Username = _sessionManager.UserName,
                    RegistrationCode = registrationCode
                });
            }
        }

        /// <summary>
        /// Cancelling first makes the pending BeginUseCase leave through its cancellation handler
        /// instead of routing after the navigation here.
        /// </summary>
        public void CancelOperation()
        {
            Log.Info("User cancels preparing the workspace");
            _cancellation.Cancel();
            _router.NavigateToSessionEndedUseCase();
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _router.NavigateToBeginPreSessionUseCase();
        }

        public void NavigateToReconnectUseCase()
        {
            _router.NavigateToReconnectUseCase();
        }

        public void NavigateToRegistrationUseCase()
        {
            _router.NavigateToRegisterUseCase();
        }

        /// <summary>
        /// Stops an in-flight call or delay when the screen goes away.
        /// </summary>
        public override void Dispose()
        {
            _cancellation.Cancel();
            base.Dispose();
        }

        /// <summary>
        /// The one gateway host and port fill both the TCP and QUIC fields, the extended endpoint
        /// list is empty, and a Transport that is null or not a DcvTransportType name falls back to
        /// AUTO.
        /// </summary>
        private PreparedDcvResource ToDcvResource(DcvSessionDto dcv)
        {
            return new PreparedDcvResource
            {
                SessionId = dcv.SessionId,
                AuthBlob = dcv.AuthBlob,
                GatewayToken = dcv.GatewayToken,
                DCVTransportType = Enum.TryParse(dcv.Transport, out DcvTransportType transport) ? transport : DcvTransportType.AUTO,
                DcvTcpGatewayHost = dcv.GatewayHost,
                DcvQuicGatewayHost = dcv.GatewayHost,
                TcpPort = dcv.Port,
                QuicPort = dcv.Port,
                ExtendedDCVEndpoints = new List<UseCases.CommonGateways.WsBroker.PerformResourceAction.ExtendedDCVEndpoint>(),
                ProxySettings = _settingsInteractor.GetProxySettings()
            };
        }

        /// <summary>
        /// InvalidSession goes to the error screen with a sign-in message and reconnect allowed,
        /// WorkspaceNotFound gets its own message, and any other code, such as an HTTP status name
        /// or an exception type name, gets the generic one.
        /// </summary>
        private void ShowFailure(PrepareWorkspaceException e)
        {
            Log.Error("Preparing the workspace failed: {0} {1}", e.Code, e.Message);
            switch (e.Code)
            {
                case PrepareWorkspaceException.InvalidSession:
                    _router.NavigateToErrorUseCase(new ErrorContextDto
                    {
                        Title = LocalizedStrings.SIGN_IN_FAILED_TITLE,
                        Message = LocalizedStrings.SIGN_IN_FAILED,
                        CanReconnect = true
                    });
                    break;
                case PrepareWorkspaceException.WorkspaceNotFound:
                    ShowError(LocalizedStrings.PREPARE_WORKSPACE_NOT_FOUND);
                    break;
                default:
                    ShowError(LocalizedStrings.PREPARE_WORKSPACE_FAILED);
                    break;
            }
        }

        /// <summary>
        /// Shows the error in place on this screen rather than routing away, leaving the login and
        /// change-registration links as the ways on.
        /// </summary>
        private void ShowError(string message)
        {
            Output.HideActionButtonsAndLinks();
            Output.ShowErrorWithoutRetry(message);
            Output.SetLoginLink();
            Output.SetChangeRegistrationLink();
        }
    }
}
