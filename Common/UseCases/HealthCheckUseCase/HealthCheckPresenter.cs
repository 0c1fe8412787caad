/*
 * Shows the health check page. It sets whether a session is streaming and the region label, and
 * lets the view initialize with the proxy settings. It then awaits a full check and shows the
 * round trip time and the seven statuses. It depends on the concrete HealthCheckInteractor, whose
 * interface exposes only Start.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    public interface IHealthCheckPresenterInput : IPresenterInputBase
    {
    }

    public interface IHealthCheckPresenterOutput : IPresenterOutputBase
    {
        string RoundTripTime { get; set; }

        string DcvConnectionGatewayType { get; set; }

        Task InitializeAsync(ProxySettings proxySettings);

        void SetStatuses(List<HealthCheckResultType> statuses);

        void SetRegion(string localizedRegion);

        void SetMessagingAssets(string messagingDescription, string cssEndpoint);

        void SetIsStreaming(bool isStreaming);

        void SetIsAuthenticated(bool isAuthenticated);

        void ShowErrorWithRetry(string localizedMessage);

        void ShowErrorWithoutRetry(string localizedMessage);
    }

    public class HealthCheckPresenter : PresenterBase<IHealthCheckPresenterOutput>, IHealthCheckPresenterInput
    {
        private readonly HealthCheckInteractor _healthCheckInteractor;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IStateManager _stateManager;

        public HealthCheckPresenter(HealthCheckInteractor healthCheckInteractor, ISettingsInteractor settingsInteractor, IStateManager stateManager)
        {
            _healthCheckInteractor = healthCheckInteractor;
            _settingsInteractor = settingsInteractor;
            _stateManager = stateManager;
        }

        public override async Task BeginUseCase()
        {
            var region = _healthCheckInteractor.Region;
            Output.SetIsStreaming(_stateManager.WorkspaceAppStates[WorkspaceAppState.IN_ACTIVE_SESSION]);
            // Prefers the first registration's friendly region name and falls back to the region's
            // own name.
            Output.SetRegion(_settingsInteractor.GetRegistrations().FirstOrDefault()?.FriendlyRegionName ?? region.Name);
            // The check starts only after the view has finished initializing.
            await Output.InitializeAsync(_settingsInteractor.GetProxySettings()).ConfigureAwait(true);
            var statuses = await _healthCheckInteractor.CheckAsync().ConfigureAwait(true);
            // Skips the output when the page was closed during the check, which can take tens of
            // seconds.
            if (!IsDisposed)
            {
                // Shows 0 when the service check failed and -1 when only the timed request failed.
                Output.RoundTripTime = _healthCheckInteractor.RoundTripTime.ToString();
                // The interactor returns a read-only list; ToList makes the List copy the view
                // takes.
                Output.SetStatuses(statuses.ToList());
            }
        }
    }
}
