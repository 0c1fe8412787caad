/*
 * Declares what the WarpDrive sign-in presenter drives on its embedded page: initialising it,
 * loading addresses, running JavaScript, and reading back page content, a password or a smart card
 * certificate. It also sets the proxy, cookies, remember-me state, branding, banners and the
 * connection alias region. The password comes back as a SecureString, not as a plain string.
 */
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public interface IWarpDriveAuthenticationPresenterOutput : IPresenterOutputBase, Services.Localization.ILanguageChangedListener
    {
        string JSNativeCallFunction { get; }
        IEnumerable<Cookie> Cookies { get; }
        /// <summary>
        /// The flag chooses whether the view clears every cookie as part of initialising.
        /// </summary>
        Task InitializeAsync(bool deleteAllCookiesWhenInitialize);
        void LoadUrl(string url);
        void SetProxy(ProxySettings proxySettings);
        void SetRememberMeOnUi(bool adminEnabled, bool userEnabled);
        void AuthFailed(string errorMessage);
        Task<string> EvaluateJavaScriptAsync(string js);
        Task<SecureString> RetrievePasswordAsync(string js);
        Task<string> RetrievePageContentAsync();
        void UncloakPage();
        void SetCobrandingAssets(PlatformWsAssetsDto assetDto, ClientBrandingDto dto, string legalTextViewer);
        void SetClientUpdateBannerVisibility(bool show);
        void DeleteCookies();
        X509Certificate2 RetrieveSmartCardCert();
        void ShowConnectionAliasRegion(string regionName);
    }
}
