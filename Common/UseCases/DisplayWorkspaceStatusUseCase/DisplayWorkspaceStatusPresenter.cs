/*
 * BeginUseCase drops the session and fills the page with the title, message, user name and
 * registration, with its buttons hidden. It then polls the self-service details once a second
 * until the state reads AVAILABLE or the presenter is disposed. On success it shows the success
 * text for the action along with the reconnect, login and registration links. An INVALID_SESSION
 * failure goes to the router's reconnect route. Other ResourceActionException failures go to the
 * error page with reconnect allowed, and exceptions of any other type propagate out. SetAction
 * should be called before BeginUseCase so the title and success text match the action.
 */
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using SelfService = WorkSpacesClient.Common.Constants.Constants.SelfService;

namespace WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase
{
    // After a rebuild or a compute type change the session ends; this page follows the workspace until it is available
    // again and then offers to reconnect.
    public class DisplayWorkspaceStatusPresenter : PresenterBase<IDisplayWorkspaceStatusPresenterOutput>, IDisplayWorkspaceStatusPresenterInput
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);

        private readonly IDisplayWorkspaceStatusRouter _router;
        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly IWindowManager _windowManager;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsInteractor _settingsInteractor;
        /// <summary>
        /// Read for the title, the poll log and the success text. Any value other than Rebuild is
        /// shown as a compute type change.
        /// </summary>
        private SelfService.Action _action;

        public DisplayWorkspaceStatusPresenter(IDisplayWorkspaceStatusRouter router, SelfServiceInteractor selfServiceInteractor,
            IWindowManager windowManager, ISessionManager sessionManager, ISettingsInteractor settingsInteractor)
        {
            _router = router;
            _selfServiceInteractor = selfServiceInteractor;
            _windowManager = windowManager;
            _sessionManager = sessionManager;
            _settingsInteractor = settingsInteractor;
        }

        public void SetAction(SelfService.Action action)
        {
            _action = action;
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _router.NavigateToBeginPreSessionUseCase();
        }

        // The sign-in is still valid: the workspace is prepared again.
        public void NavigateToReconnectUseCase()
        {
            _router.NavigateToPrepareWorkspaceUseCase();
        }

        public void NavigateToRegistrationUseCase()
        {
            _router.NavigateToRegistrationUseCase();
        }

        public override async Task BeginUseCase()
        {
            _windowManager.DisconnectQuietly();
            Output.SetTitle(_action == SelfService.Action.Rebuild ? LocalizedStrings.REBUILDING_YOUR_WORKSPACE : LocalizedStrings.CHANGING_YOUR_COMPUTE_TYPE);
            Output.SetMessage(LocalizedStrings.PROCESS_TAKE_AN_HOUR);
            Output.SetUsername(_sessionManager.UserName);
            // Shows the first registration's custom data, or null when no registration is stored.
            Output.SetRegistrationCode(_settingsInteractor.GetRegistrations().FirstOrDefault()?.CustomRegistrationData());
            // The buttons and links stay hidden until polling ends with the workspace available.
            Output.HideActionButtonsAndLinks();
            try
            {
                // Cached details are used when present. If they already read AVAILABLE, the loop
                // never runs and success shows at once.
                var details = _selfServiceInteractor.Details ?? await _selfServiceInteractor.RefreshAsync().ConfigureAwait(true);
                // The state is compared as an exact string, and there is no limit on polling
                // except disposal. Example: cached UPDATING, then refreshes returning UPDATING and
                // AVAILABLE, give two log lines, two one-second waits and two refreshes.
                while (details.State != "AVAILABLE" && !IsDisposed)
                {
                    Log.Info("Workspace {0} is {1} after {2}", details.ResourceId, details.State, _action);
                    await Task.Delay(PollInterval).ConfigureAwait(true);
                    details = await _selfServiceInteractor.RefreshAsync().ConfigureAwait(true);
                }
            }
            catch (ResourceActionException e) when (e.Code == "INVALID_SESSION")
            {
                // Uses the router's reconnect route, not this class's NavigateToReconnectUseCase,
                // which goes to workspace preparation instead.
                _router.NavigateToReconnectUseCase();
                return;
            }
            catch (ResourceActionException e)
            {
                _router.NavigateToErrorUseCase(new ErrorContextDto
                {
                    Title = LocalizedStrings.ERROR_TITLE,
                    Message = SelfServiceInteractor.ToLocalizedMessage(e),
                    CanReconnect = true
                });
                return;
            }
            // Disposal ends the loop without throwing, so this check keeps a page that has already
            // closed from being updated.
            if (IsDisposed)
            {
                return;
            }
            if (_action == SelfService.Action.Rebuild)
            {
                Output.ShowRebuildSuccess();
            }
            else
            {
                Output.ShowChangeComputeTypeSuccess();
            }
            Output.SetReconnectButton();
            Output.SetLoginLink();
            Output.SetChangeRegistrationLink();
        }
    }
}
