using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public class ProxyPresenter : PresenterBase<IProxyPresenterOutput>, IProxyPresenterInput
    {
        public void SetData(ProxySettings proxySettings)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
