/*
 * Presents the session-ended page. The caller stores the disconnect reason and optional details;
 * BeginUseCase only logs them. UpdateUI maps the reason to a localized message and sends it to the
 * view with the user name and the first registration's label. The three navigation methods forward
 * straight to the router. Nothing ties UpdateUI to BeginUseCase, so the setters must run before
 * UpdateUI for the message to match the reason.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    // Tells the user why the session ended and offers to reconnect, sign in again or change the registration.
    public class SessionEndedPresenter : PresenterBase<ISessionEndedPresenterOutput>, ISessionEndedPresenterInput
    {
        private readonly ISessionEndedRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsInteractor _settingsInteractor;
        /// <summary>
        /// Holds the enum's zero value until SetDisconnectReason is called.
        /// </summary>
        private DisconnectReason _disconnectReason;
        private string _reasonDetails;

        public SessionEndedPresenter(ISessionEndedRouter router, ISessionManager sessionManager, ISettingsInteractor settingsInteractor)
        {
            _router = router;
            _sessionManager = sessionManager;
            _settingsInteractor = settingsInteractor;
        }

        public void SetDisconnectReason(DisconnectReason disconnectReason)
        {
            _disconnectReason = disconnectReason;
        }

        public void SetReasonDetails(string reasonDetails)
        {
            _reasonDetails = reasonDetails;
        }

        public override Task BeginUseCase()
        {
            Log.Info("Session ended: {0} ({1})", _disconnectReason, _reasonDetails);
            return Task.CompletedTask;
        }

        public void UpdateUI()
        {
            // The reason details are never shown, only logged; CustomDescription is null when no
            // registration is saved, and ShouldShowSpinner and ShouldHideReconnectButton are left
            // false.
            Output.SetData(new SessionEndedDto
            {
                Title = LocalizedStrings.SESSION_ENDED_TITLE,
                LocalizedMessage = Message(_disconnectReason),
                UserName = _sessionManager.UserName,
                CustomDescription = _settingsInteractor.GetRegistrations().FirstOrDefault()?.CustomRegistrationData(),
                ShouldShowLinks = true
            });
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _router.NavigateToLogin();
        }

        public void NavigateToReconnectUseCase()
        {
            _router.NavigateToReconnect();
        }

        public void NavigateToRegistrationUseCase()
        {
            _router.NavigateToRegistration();
        }

        /// <summary>
        /// Several reasons share a message, for example Timeout and PCOIP_DISCONNECT_CAUSE_IDLE
        /// both give the idle text, and any reason not listed falls back to the generic error text.
        /// </summary>
        private static string Message(DisconnectReason reason) => reason switch
        {
            DisconnectReason.ReceivedExit => LocalizedStrings.SESSION_ENDED_DISCONNECTED,
            DisconnectReason.LocalClosure => LocalizedStrings.SESSION_ENDED_CANCELLED,
            DisconnectReason.Timeout or DisconnectReason.PCOIP_DISCONNECT_CAUSE_IDLE => LocalizedStrings.SESSION_ENDED_IDLE,
            DisconnectReason.SessionsExceeded or DisconnectReason.RemoteLimitHit => LocalizedStrings.SESSION_ENDED_TOO_MANY_SESSIONS,
            DisconnectReason.FailedMapTopology => LocalizedStrings.SESSION_ENDED_DISPLAY_LAYOUT,
            _ => LocalizedStrings.SESSION_ENDED_ERROR
        };
    }
}
