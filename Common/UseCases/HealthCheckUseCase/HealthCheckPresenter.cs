using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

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
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
