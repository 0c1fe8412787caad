/*
 * Startup router that the startup flow calls to switch screens and to run one-time startup work.
 * Each navigation method hands RouterService a view controller type, a presenter type and the
 * presenter's input and output interfaces, plus a callback that copies the startup configuration
 * onto the new presenter. PerformStartupActions sets the metrics region, emits a GPU capability
 * metric, wires the menu presenter to its interactor and output before rendering the menu, and
 * then starts the health check. The Highlander streaming path skips RouterService and asks the
 * session factory for a session.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.macOS.InSession;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.macOS.Util;

namespace WorkSpacesClient.macOS.UseCases.StartupUseCase
{
    public class StartupRouter : IStartupRouter
    {
        private readonly RouterService _routerService;
        private readonly IMenuPresenterInput _menuPresenter;
        private readonly MenuInteractor _menuInteractor;
        private readonly IMenuPresenterOutput _workSpacesMenu;
        private readonly IDevice _device;
        private readonly IHealthCheckInteractor _healthCheckInteractor;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly MacSessionFactory _macSessionFactory;

        public StartupRouter(
            RouterService routerService,
            IMenuPresenterInput menuPresenter,
            MenuInteractor menuInteractor,
            IMenuPresenterOutput workSpacesMenu,
            IDevice device,
            IHealthCheckInteractor healthCheckInteractor,
            ISettingsInteractor settingsInteractor,
            MacSessionFactory macSessionFactory){
            this._routerService = routerService;
            _menuPresenter = menuPresenter;
            _menuInteractor = menuInteractor;
            _workSpacesMenu = workSpacesMenu;
            _device = device;
            _healthCheckInteractor = healthCheckInteractor;
            _settingsInteractor = settingsInteractor;
            _macSessionFactory = macSessionFactory;
            
        }

        public void NavigateToBeginPreSessionUseCase(StartUpConfigDto dto = null)
        {
            // The callback receives the created view controller and presenter but only writes to
            // the presenter. A null dto, which is the default, is passed through as is, so the
            // presenter then sees null.
            _routerService.NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter,IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>(
                (vc, p) => p.StartUpConfigDto = dto
            );
        }
        public void NavigateToRegisterUseCase(StartUpConfigDto dto = null)
        {
            _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter,IRegistrationPresenterInput,IRegistrationPresenterOutput>(
                (vc, p) => p.StartUpConfigDto = dto
            );
        }
        public void PerformStartupActions(StartUpConfigDto dto = null)
        {
            // Set the metric's Region to be the Region that the user has selected.
            Region region = _settingsInteractor?.GetCurrentRegion() ?? Regions.DefaultRegion;
            // If the settings interactor is null, or GetCurrentRegion returns null, the region
            // falls back to Regions.DefaultRegion. It is set before this method emits any metric.
            Metric.Region = region;

            //Emit GPU capability metric on startup
            KeyValuePair<Dimension, string> deviceKeyValuePair = new KeyValuePair<Dimension, string>(Dimension.UX_METRIC_2, DeviceCapabilityUtils.GPUCapability);
            // Emits a count of 1 under ScreenViewed/GPUCapabilityAction, with the device's GPU
            // capability string attached under the UX_METRIC_2 dimension.
            Metric.Emit(Operation.ScreenViewed, MetricName.GPUCapabilityAction, 1, deviceKeyValuePair);

            ((MenuPresenter)_menuPresenter).SetMenuInteractor(_menuInteractor);
            ((MenuPresenter)_menuPresenter).SetPresenterOutput(_workSpacesMenu);
            // Both setters above must run first. Their casts require _menuPresenter to be the
            // concrete MenuPresenter and throw InvalidCastException otherwise.
            _menuPresenter.InitMenuRendering();
            // Health checking starts only after the menu has been set up.
            _healthCheckInteractor.Start();
        }

        public void NavigateToHighlanderHomerunConnection(HomerunConfig dto)
        {
            // SkipUI is forced on for any non-null config. A null config is forwarded to the
            // presenter unchanged.
            if (dto != null)
            {
                dto.SkipUI = true;
            }
            _routerService.NavigateTo<HighlanderHomerunViewController, HighlanderHomerunPresenter,IHighlanderHomerunPresenterInput, IHighlanderHomerunPresenterOutput>(
                (vc, p) => p.startUpConfigDto = dto
            );
        }

        /// <summary>
        /// Explicit interface implementation with an empty body, so calling it through
        /// IStartupRouter has no effect.
        /// </summary>
        void IStartupRouter.NavigateToBeginAuthenticatorUseCase(StartUpConfigDto dto)
        {
        }

        public void NavigateToHighlanderTripleStreaming()
        {
            // Unlike the other navigation methods, nothing goes through RouterService here. The
            // session factory builds the streaming session directly.
            _macSessionFactory.ConstructHighlanderSession();
        }
    }
}
