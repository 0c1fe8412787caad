/*
 * Output side of the proxy presenter: calls that fill in proxy settings, show validation errors,
 * close the window and switch the IPv6 setting on or off.
 */
using System.ComponentModel.DataAnnotations;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public interface IProxyPresenterOutput : IPresenterOutputBase
    {
        void SetData(ProxySettings proxySettings);
        void ShowValidationErrors(ValidationResult validationResult);
        void CloseWindow();
        void DisableIPv6Setting();
        void EnableIPv6Setting();
    }
}
