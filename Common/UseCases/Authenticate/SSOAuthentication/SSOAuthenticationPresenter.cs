/*
 * Runs single sign-on in one of two modes, chosen when the use case begins. If the start-up config
 * is a resumed answer from the browser, it exchanges that answer for a session. Otherwise it keeps
 * fetching a fresh sign-in URL from the interactor and shows it until the loop is cancelled or the
 * presenter is disposed. Initialise must run before BeginUseCase so the config is known. The loop
 * is tied to one CancellationTokenSource that Start, Pause and Dispose replace or cancel, so a
 * replaced loop stops at its next check. Failures end either in the view's own error display or on
 * the router's error page.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    // The user signs in on the identity provider's page in the browser; the sign-in URL is renewed when it expires.
    public class SSOAuthenticationPresenter : PresenterBase<ISSOAuthenticationPresenterOutput>, ISSOAuthenticationPresenterInput
    {
        private readonly AuthenticateInteractor _authenticateInteractor;
        private readonly AuthenticateManager _authenticateManager;
        private readonly IAuthenticateRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IDesktopUpdateInteractor _desktopUpdateInteractor;
        private SSOAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;
        /// <summary>
        /// Source of the running refresh loop's token; null while no loop runs.
        /// </summary>
        private CancellationTokenSource _refresh;

        public SSOAuthenticationPresenter(AuthenticateInteractor authenticateInteractor, AuthenticateManager authenticateManager,
            IAuthenticateRouter router, ISettingsInteractor settingsInteractor, IDesktopUpdateInteractor desktopUpdateInteractor)
        {
            _authenticateInteractor = authenticateInteractor;
            _authenticateManager = authenticateManager;
            _router = router;
            _settingsInteractor = settingsInteractor;
            _desktopUpdateInteractor = desktopUpdateInteractor;
        }

        public void Initialise(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public override async Task BeginUseCase()
        {
            // Proxy, empty co-branding and the update banner are set before either branch, so the
            // view is prepared in both.
            Output.SetProxy(_settingsInteractor.GetProxySettings());
            Output.SetCobrandingAssets(null, null, null);
            _desktopUpdateInteractor.CheckForUpdates();
            Output.SetClientUpdateBannerVisibility(_desktopUpdateInteractor.IsClientUpdated());
            // True means the app was launched with the browser's answer. The config is cleared
            // before completing, so a later BeginUseCase opens a fresh page instead of replaying
            // the same answer.
            if (_startUpConfigDto?.IsSsoResume() == true)
            {
                var resume = _startUpConfigDto;
                _startUpConfigDto = null;
                await CompleteSignInAsync(resume).ConfigureAwait(true);
                return;
            }
            StartAuthPageRefresh();
        }

        public void NavigateToPageLoadedTimeOutErrorPage()
        {
            _router.NavigateToErrorUseCase(new ErrorContextDto
            {
                Title = LocalizedStrings.SIGN_IN_FAILED_TITLE,
                Message = LocalizedStrings.SIGN_IN_TIMED_OUT,
                CanRefresh = true,
                IsNetworkError = true
            });
        }

        /// <summary>
        /// Cancelling ends the loop's delay at once. Nulling the field lets StartAuthPageRefresh
        /// and Dispose call this repeatedly without reusing a cancelled source.
        /// </summary>
        public void PauseAuthPageRefresh()
        {
            _refresh?.Cancel();
            _refresh = null;
        }

        public void StartAuthPageRefresh()
        {
            PauseAuthPageRefresh();
            _refresh = new CancellationTokenSource();
            // The returned task is not awaited; the loop reports its own failures to the view and
            // ends itself.
            _ = RefreshSignInUrlAsync(_refresh.Token);
        }

        /// <summary>
        /// Retry restarts from the pre-session flow rather than only refetching the URL.
        /// </summary>
        public void Retry()
        {
            Log.Info("Retrying SSO sign-in");
            _router.NavigateToBeginPreSessionUseCase();
        }

        public void SelectRegistrationCode()
        {
            _router.NavigateToRegisterUseCase();
        }

        /// <summary>
        /// Stops the loop before base disposal; the loop also checks IsDisposed, so a pass in
        /// flight does not write to a disposed view.
        /// </summary>
        public override void Dispose()
        {
            PauseAuthPageRefresh();
            base.Dispose();
        }

        private async Task RefreshSignInUrlAsync(CancellationToken cancellation)
        {
            // Each pass fetches a URL, shows it, then waits for the lifetime the service gave;
            // e.g. a lifetime of 300 s brings a new URL about every 300 s.
            while (!cancellation.IsCancellationRequested && !IsDisposed)
            {
                TimeSpan lifetime;
                try
                {
                    var (url, urlLifetime) = await _authenticateInteractor.StartSsoAsync().ConfigureAwait(true);
                    lifetime = urlLifetime;
                    // The fetch can finish after Pause or Dispose; this check keeps a stale URL
                    // from reaching a view that has moved on.
                    if (cancellation.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                    Output.SetSignInUrl(url);
                    Output.UncloakPage();
                    Log.Info("SSO sign-in page ready for {0} s", (int)lifetime.TotalSeconds);
                }
                catch (OperationCanceledException)
                {
                    // The fetch is not given this loop's token, so a cancellation here is treated
                    // as a timed-out request.
                    Output.ShowTimeOutError();
                    return;
                }
                catch (Exception e) when (e is HttpRequestException || e is AuthenticateException)
                {
                    Log.Error("Could not get the SSO sign-in page", e);
                    // Service refusals and network failures both end the loop; no further URL is
                    // fetched until StartAuthPageRefresh runs again.
                    Output.AuthFailed(LocalizedStrings.SIGN_IN_PAGE_UNAVAILABLE);
                    return;
                }
                try
                {
                    // Cancellation during this wait is the normal way the loop stops.
                    await Task.Delay(lifetime, cancellation).ConfigureAwait(true);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }

        private async Task CompleteSignInAsync(StartUpConfigDto resume)
        {
            try
            {
                // CompleteSsoAsync throws AuthenticateException when the answer's state does not
                // match the started sign-in, so a mismatched answer also lands on the error page.
                await _authenticateInteractor.CompleteSsoAsync(resume).ConfigureAwait(true);
            }
            catch (Exception e) when (e is HttpRequestException || e is AuthenticateException || e is OperationCanceledException)
            {
                Log.Error("SSO sign-in could not be completed", e);
                _router.NavigateToErrorUseCase(new ErrorContextDto
                {
                    Title = LocalizedStrings.SIGN_IN_FAILED_TITLE,
                    Message = LocalizedStrings.SIGN_IN_FAILED
                });
                return;
            }
            // Reached only on success; control passes to the authentication manager's next step.
            _authenticateManager.ProceedToNext();
        }
    }
}
