/*
 * Loads the web login page for the first saved registration and reloads it every five minutes. It
 * watches each navigation for the completion address; when that arrives, it stops reloading and
 * exchanges the code for a session through the interactor. BeginUseCase must run first: it fetches
 * the registration's details and branding and builds _loginUrl, and refresh cannot start while
 * that URL is null. The remember-me choice is read from and written back to that same first
 * registration in settings. A failed lookup or sign-in is reported through the view's AuthFailed.
 */
using System.Net;
using System.Web;
using Newtonsoft.Json.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    // The directory's web login page in the embedded web view: the page reports through the "nativeBridge" script
    // handler and ends on /auth/web/complete?code=…, which is exchanged for a session.
    public class WarpDriveAuthenticationPresenter : PresenterBase<IWarpDriveAuthenticationPresenterOutput>, IWarpDriveAuthenticationPresenterInput
    {
        /// <summary>
        /// The path is matched exactly and case-sensitively through AbsolutePath, while scheme and
        /// host are compared ignoring case.
        /// </summary>
        private const string CompletePath = "/auth/web/complete";
        /// <summary>
        /// How long a loaded login page is left before it is loaded afresh.
        /// </summary>
        private static readonly TimeSpan PageRefreshInterval = TimeSpan.FromMinutes(5);

        private readonly AuthenticateInteractor _authenticateInteractor;
        private readonly AuthenticateManager _authenticateManager;
        private readonly IAuthenticateRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly RegistrationGateway _registrationGateway;
        private readonly IDesktopUpdateInteractor _desktopUpdateInteractor;
        private WarpDriveAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;
        /// <summary>
        /// Built by BeginUseCase and null until then, which StartAuthPageRefresh treats as nothing
        /// to load.
        /// </summary>
        private string _loginUrl;
        private CancellationTokenSource _refresh;

        public WarpDriveAuthenticationPresenter(AuthenticateInteractor authenticateInteractor, AuthenticateManager authenticateManager,
            IAuthenticateRouter router, ISettingsInteractor settingsInteractor, RegistrationGateway registrationGateway,
            IDesktopUpdateInteractor desktopUpdateInteractor)
        {
            _authenticateInteractor = authenticateInteractor;
            _authenticateManager = authenticateManager;
            _router = router;
            _settingsInteractor = settingsInteractor;
            _registrationGateway = registrationGateway;
            _desktopUpdateInteractor = desktopUpdateInteractor;
        }

        public void Initialise(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto = null)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public override async Task BeginUseCase()
        {
            var registration = _settingsInteractor.GetRegistrations().FirstOrDefault();
            Output.SetProxy(_settingsInteractor.GetProxySettings());
            // The flag is true unless the saved registration has remember-me on, including when no
            // registration is saved.
            await Output.InitializeAsync(registration?.RememberMeSetting != true).ConfigureAwait(true);
            _desktopUpdateInteractor.CheckForUpdates();
            Output.SetClientUpdateBannerVisibility(_desktopUpdateInteractor.IsClientUpdated());
            try
            {
                // Looks up the saved code, or null when no registration is saved; branding is then
                // fetched for the code and region the service returned.
                var info = await _registrationGateway.GetRegistrationAsync(registration?.RegistrationCode).ConfigureAwait(true);
                var branding = await _registrationGateway.GetBrandingAsync(info.RegistrationCode, info.Region).ConfigureAwait(true);
                // The checkbox starts on only when the service allows remember-me and the saved
                // setting is on; e.g. allowed with the setting off gives (true, false).
                Output.SetRememberMeOnUi(info.RememberMeAllowed, info.RememberMeAllowed && registration.RememberMeSetting);
                Output.SetCobrandingAssets(null, branding, null);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidRegistrationCodeException)
            {
                Log.Error("The registration of the web login page could not be read", e);
                Output.AuthFailed(LocalizedStrings.SIGN_IN_PAGE_UNAVAILABLE);
                return;
            }
            // The code is escaped so characters such as & or spaces cannot break the query string.
            _loginUrl = _authenticateInteractor.ServiceUri($"auth/web/login?registrationCode={Uri.EscapeDataString(registration.RegistrationCode)}").ToString();
            StartAuthPageRefresh();
        }

        /// <summary>
        /// Legal text is HTML-encoded and its newlines become &lt;br&gt;, e.g. "A &amp; B\nC"
        /// becomes "A &amp;amp; B&lt;br&gt;C". A viewer link is appended only when a viewer URL is
        /// given, and text that is not co-branded is greyed.
        /// </summary>
        public string CreateLegalBannerHtmlString(string legalText, bool isCobranded, string legalTextViewer)
        {
            var text = WebUtility.HtmlEncode(legalText ?? string.Empty).Replace("\n", "<br>");
            var link = string.IsNullOrEmpty(legalTextViewer) ? string.Empty : $" <a href=\"{WebUtility.HtmlEncode(legalTextViewer)}\">…</a>";
            return $"<html><body style=\"font-family:-apple-system;font-size:11px;{(isCobranded ? "" : "color:#666;")}\">{text}{link}</body></html>";
        }

        /// <summary>
        /// Messages from the page's script bridge are parsed as JSON. Only an "event" of
        /// "pageLoaded" has an effect: it reveals the page once it has rendered. Unparsable input,
        /// null included, is logged and ignored.
        /// </summary>
        public void HandleJSCallback(string message)
        {
            Log.Debug("Web login page says {0}", message);
            JObject body;
            try
            {
                body = JObject.Parse(message ?? string.Empty);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                Log.Warning("Unreadable message from the web login page");
                return;
            }
            if ((string)body["event"] == "pageLoaded")
            {
                Output.UncloakPage();
            }
        }

        public void PauseAuthPageRefresh()
        {
            _refresh?.Cancel();
            _refresh = null;
        }

        public void StartAuthPageRefresh()
        {
            PauseAuthPageRefresh();
            // Before BeginUseCase has built the URL, a start request only cancels any running
            // loop.
            if (_loginUrl == null)
            {
                return;
            }
            _refresh = new CancellationTokenSource();
            _ = RefreshLoginPageAsync(_refresh.Token);
        }

        public void Retry()
        {
            _router.NavigateToBeginPreSessionUseCase();
        }

        public void SelectRegistrationCode()
        {
            _router.NavigateToRegisterUseCase();
        }

        /// <summary>
        /// Writes the choice onto the first saved registration; with none saved, the choice is
        /// dropped. The returned task is already complete.
        /// </summary>
        public Task SetRememberMeFromUiAsync(bool userEnabled)
        {
            var registration = _settingsInteractor.GetRegistrations().FirstOrDefault();
            if (registration != null)
            {
                registration.RememberMeSetting = userEnabled;
                _settingsInteractor.SaveRegistration(registration);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when scheme, host and port match the service's, the path is exactly the
        /// completion path, and a code parameter is present. For example, the completion path on
        /// the service host with ?code=x matches, while the same path on another host, or without a
        /// code, does not.
        /// </summary>
        public bool ShouldStopNavigating(Uri url)
        {
            return Uri.Compare(url, _authenticateInteractor.ServiceUri(CompletePath), UriComponents.SchemeAndServer, UriFormat.Unescaped,
                    StringComparison.OrdinalIgnoreCase) == 0
                && url.AbsolutePath == CompletePath && HttpUtility.ParseQueryString(url.Query)["code"] != null;
        }

        public void WebPageNavigating(Uri url)
        {
            if (ShouldStopNavigating(url))
            {
                // Reloading stops first, so a scheduled reload cannot replace the page while the
                // code is being exchanged.
                PauseAuthPageRefresh();
                // The exchange is not awaited; it reports failure through the view and advances
                // the manager on success.
                _ = CompleteSignInAsync(HttpUtility.ParseQueryString(url.Query)["code"]);
            }
        }

        public override void Dispose()
        {
            PauseAuthPageRefresh();
            base.Dispose();
        }

        private async Task RefreshLoginPageAsync(CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested && !IsDisposed)
            {
                // The page is loaded at the top of each pass, so the first load happens at once.
                Output.LoadUrl(_loginUrl);
                try
                {
                    await Task.Delay(PageRefreshInterval, cancellation).ConfigureAwait(true);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }

        private async Task CompleteSignInAsync(string code)
        {
            try
            {
                // No state is sent with a web login code, unlike the browser single sign-on path.
                await _authenticateInteractor.SignInWithCodeAsync(code, null).ConfigureAwait(true);
            }
            catch (Exception e) when (e is HttpRequestException || e is AuthenticateException || e is OperationCanceledException)
            {
                Log.Error("Web login could not be completed", e);
                Output.AuthFailed(LocalizedStrings.SIGN_IN_FAILED);
                return;
            }
            // Reached only if the exchange succeeded.
            _authenticateManager.ProceedToNext();
        }
    }
}
