/*
 * Chooses the first page at startup and reports the current region's name. PerformStartupActions
 * forwards to the router with no settings, and only on its first call for each presenter.
 * StartApplication accepts a null dto. It routes to registration when a registration code is
 * supplied or no registration is saved, and otherwise to pre-session with the saved registration.
 */
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    public class StartupPresenter
    {
        private readonly IStartupRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private bool _startupActionsPerformed;

        public StartupPresenter(IStartupRouter router, ISettingsInteractor settingsInteractor)
        {
            _router = router;
            _settingsInteractor = settingsInteractor;
        }

        public void PerformStartupActions()
        {
            if (_startupActionsPerformed)
            {
                return;
            }
            _startupActionsPerformed = true;
            _router.PerformStartupActions(null);
        }

        public void StartApplication(StartUpConfigDto dto)
        {
            // Example: a link carrying code ABC opens registration even when registrations are
            // saved, while a null dto with one saved registration goes to pre-session.
            if (!string.IsNullOrEmpty(dto?.RegCode) || _settingsInteractor.GetRegistrations().Count == 0)
            {
                Log.Info("Starting with the registration page");
                _router.NavigateToRegisterUseCase(dto);
            }
            else
            {
                Log.Info("Starting pre-session with the saved registration");
                _router.NavigateToBeginPreSessionUseCase(dto);
            }
        }

        // No marketplace is configured for the crash reporter in this client.
        public string GetCurrentMarketplaceId() => null;

        public string GetCurrentRegion() => _settingsInteractor.GetCurrentRegion()?.Name;
    }
}
