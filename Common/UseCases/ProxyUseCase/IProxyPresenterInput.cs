/*
 * Input side of the proxy presenter: its one call, SetData, passes in a set of proxy settings.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public interface IProxyPresenterInput : IPresenterInputBase
    {
        void SetData(ProxySettings proxySettings);
    }
}
