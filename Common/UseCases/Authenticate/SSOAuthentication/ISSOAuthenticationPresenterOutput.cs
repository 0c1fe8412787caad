/*
 * Declares what the SSO sign-in presenter drives on its view: the sign-in address, the proxy,
 * cookies, branding assets, error and timeout displays, bringing the window forward and the client
 * update banner. Through the inherited listener interface, the view also hears of language
 * changes, and it exposes its current cookies for reading.
 */
using System.Net;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public interface ISSOAuthenticationPresenterOutput : IPresenterOutputBase, Services.Localization.ILanguageChangedListener
    {
        IEnumerable<Cookie> Cookies { get; }
        void SetSignInUrl(SSOUrl ssoInitiateUrl);
        void UncloakPage();
        void AuthFailed(string errorMessage);
        void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, ClientBrandingDto cobrandingDto, string legalTextViewer);
        void ShowTimeOutError();
        void DeleteCookies();
        void SetProxy(ProxySettings proxySettings);
        void CleanAuthResources();
        void BringToFront();
        void SetClientUpdateBannerVisibility(bool show);
    }
}
