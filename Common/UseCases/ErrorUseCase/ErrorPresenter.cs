/*
 * Turns an ErrorContextDto into the error page's UI settings. If SetErrorContext was not called
 * before BeginUseCase, an empty context is used: the page shows the default title and no message,
 * and only back-to-login and change-registration are offered. The three Navigate methods forward
 * to the router.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public class ErrorPresenter : PresenterBase<IErrorPresenterOutput>, IErrorPresenterInput
    {
        private readonly IErrorRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ISessionManager _sessionManager;
        private ErrorContextDto _context;

        public ErrorPresenter(IErrorRouter router, ISettingsInteractor settingsInteractor, ISessionManager sessionManager)
        {
            _router = router;
            _settingsInteractor = settingsInteractor;
            _sessionManager = sessionManager;
        }

        public void SetErrorContext(ErrorContextDto context)
        {
            _context = context;
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _router.NavigateToLoginPage();
        }

        public void NavigateToReconnectUseCase()
        {
            _router.NavigateToReconnect();
        }

        public void NavigateToRegistrationUseCase()
        {
            _router.NavigateToRegistrationPage();
        }

        public override Task BeginUseCase()
        {
            var context = _context ?? new ErrorContextDto();
            Log.Warning("Error page: {0} {1}", context.Title, context.Message);
            Output.SetWsAssets(null, null);
            // Shows the plain registration code, or an empty string when no registration is
            // stored.
            Output.SetRegistrationCode(_settingsInteractor.GetRegistrations().FirstOrDefault()?.RegistrationCode ?? string.Empty);
            Output.SetUsername(_sessionManager.UserName);
            // CanRefresh switches between two layouts. When true, a Restart button leads to
            // sign-in through NavigateToBeginPreSessionUseCase and back-to-login is hidden. When
            // false, there is no action button and back-to-login shows. Change registration shows
            // in both cases, and reconnect shows only when CanReconnect is set.
            Output.SetErrorContext(new ErrorUiContextDTO
            {
                ErrorTitle = context.Title ?? LocalizedStrings.ERROR_TITLE,
                LocalizedErrorDescription = context.Message,
                ActionButtonType = context.CanRefresh ? ButtonType.Restart : ButtonType.None,
                ButtonAction = context.CanRefresh ? NavigateToBeginPreSessionUseCase : null,
                ShouldShowReconnectButton = context.CanReconnect,
                ShouldShowBackToLogin = !context.CanRefresh,
                ShouldShowChangeRegistrationButton = true,
                ShouldShowNoNetworkIcon = context.IsNetworkError,
                ShouldShowInfomationalIcon = context.IsInformational
            });
            return Task.CompletedTask;
        }
    }
}
