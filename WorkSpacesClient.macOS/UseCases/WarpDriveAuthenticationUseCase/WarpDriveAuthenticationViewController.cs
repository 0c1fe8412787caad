/*
 * Hosts the sign-in web page in a WKWebView and connects it to a presenter that decides what
 * happens next. Navigation callbacks ask the presenter whether to stop each page and report load
 * failures as an in-view error panel. Client-certificate challenges are answered by listing
 * keychain token identities and letting the user pick one through the smart card service. Page
 * scripts reach the presenter through the "nativeBridge" message handler, and the presenter reads
 * values back with EvaluateJavaScriptAsync. The controller also sets the co-branded logo and legal
 * banner, shows or hides an update banner that moves the logo, and pauses or resumes the
 * presenter's page refresh across sleep and wake. LoadUrl must run before Cookies or
 * DeleteCookies, SetSmartCardService before a certificate challenge, and setDevice before the
 * banner can show a version.
 */
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Foundation;
using WebKit;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.macOS.Infrastructure;
using System.Security;
using WorkSpacesClient.macOS.Util.Error;
using WorkSpacesClient.macOS.UI;
using LocalizedStrings = WorkSpacesClient.Common.Services.Localization.LocalizedStrings;
using System.Runtime.InteropServices;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.macOS.Util;
using System.IO;
using System.Diagnostics;
using Security;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Common.Constants;

namespace WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase
{
    [Register("WarpDriveAuthenticationViewController")]
    public partial class WarpDriveAuthenticationViewController :
        BaseViewController<IWarpDriveAuthenticationPresenterInput>,
        IWKNavigationDelegate, IWKScriptMessageHandler, IWarpDriveAuthenticationPresenterOutput
    {
        /// <summary>
        /// Registered as the script message handler in ViewDidLoad and removed in OnDispose; it is
        /// also the name inside JSNativeCallFunction, so messages posted there arrive in
        /// DidReceiveScriptMessage.
        /// </summary>
        private const string NATIVE_BRIDGE_NAME = "nativeBridge";
        /// <summary>
        /// Compared with the challenge's authentication method; only this method opens the
        /// certificate picker, and every other method gets default handling.
        /// </summary>
        private const string CLIENT_CERTIFICATE_AUTH_METHOD = "NSURLAuthenticationMethodClientCertificate";
        private GenericErrorView _errView;
        /// <summary>
        /// Set by LoadUrl and read by Cookies and DeleteCookies to pick the login host's cookies;
        /// it is null until LoadUrl has run.
        /// </summary>
        private NSUrl _loginUrl;
        /// <summary>
        /// Set when DidStartProvisionalNavigation stops a page at the presenter's request, so the
        /// failure callbacks that follow the stop show no error view; LoadUrl clears it.
        /// </summary>
        bool _stoppedNavigating = false;
        /// <summary>
        /// Supplied through setDevice and used for the banner's version text and for opening
        /// release notes; most uses tolerate null, but SetLocalizedStrings reads it directly while
        /// the banner is visible.
        /// </summary>
        private IDevice _device;
        /// <summary>
        /// Created the first time the banner is shown; while it is null the banner has never been
        /// shown.
        /// </summary>
        private WorkSpacesClient.macOS.Util.UpdateNotificationBannerViewController bannerViewController;

        #region Constructors

        // Called when created from unmanaged code
        public WarpDriveAuthenticationViewController(NativeHandle handle) : base(handle)
        {
            // Each constructor path ends in Initialize, which holds no code.
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public WarpDriveAuthenticationViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public WarpDriveAuthenticationViewController() : base("WarpDriveAuthenticationView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion

        //strongly typed view accessor
        public new WarpDriveAuthenticationView View
        {
            get
            {
                // The cast throws if the view loaded from the nib is not a
                // WarpDriveAuthenticationView.
                return (WarpDriveAuthenticationView)base.View;
            }
        }

        /// <summary>
        /// The JavaScript entry point that page scripts call; its handler segment matches
        /// NATIVE_BRIDGE_NAME.
        /// </summary>
        public string JSNativeCallFunction => "window.webkit.messageHandlers.nativeBridge.postMessage";

        /// <summary>
        /// Current top constraint of the logo. AdjustLogoConstraints creates it, and each banner
        /// show or hide replaces it so the logo sits 18 points below either the view top or the
        /// banner bottom.
        /// </summary>
        private NSLayoutConstraint _logoTopConstraint;
        private const string OSX_RELNOTES_LINK = "https://docs.vendor.example/workspaces/latest/userguide/osx-client.html#osx-release-notes";
        /// <summary>
        /// Needed by DidReceiveAuthenticationChallenge; if it is still null when a
        /// client-certificate challenge arrives, the resulting exception is caught and the
        /// challenge gets default handling.
        /// </summary>
        private SmartCardService _smartCardService;
        /// <summary>
        /// Holds the last certificate the user picked and is returned by RetrieveSmartCardCert; it
        /// stays null until a challenge ends with a selection.
        /// </summary>
        private X509Certificate2 _selectedCertificate;
        /// <summary>
        /// Tokens for the sleep and wake observers, kept so OnDispose can dispose them.
        /// </summary>
        private NSObject _sleepObserver;
        private NSObject _wakeObserver;

        public void SetSmartCardService(SmartCardService smartCardService)
        {
            this._smartCardService = smartCardService;
        }

        /// <summary>
        /// Does nothing: the cookie flag is ignored and a completed task is returned.
        /// </summary>
        public Task InitializeAsync(bool deleteAllCookiesWhenInitialize)
        {
            return Task.CompletedTask;
        }

        public void LoadUrl(string url)
        {
            _loginUrl = new NSUrl(url);
            // Cleared so that failures of this new load are reported again after an earlier
            // intentional stop.
            _stoppedNavigating = false;
            WebView.LoadRequest(new NSUrlRequest(_loginUrl));
        }

        /// <summary>
        /// Proxy settings are accepted and ignored.
        /// </summary>
        public void SetProxy(ProxySettings proxySettings)
        {
        }

        public void SetRememberMeOnUi(bool adminEnabled, bool userEnabled)
        {
            // The admin flag decides whether the checkbox appears at all; the user flag only sets
            // whether it is checked.
            RememberMeButton.Hidden = !adminEnabled;
            RememberMeButton.State = userEnabled ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        public void AuthFailed(string errorMessage)
        {
            ShowErrorView(errorMessage);
        }

        public async Task<string> EvaluateJavaScriptAsync(string js)
        {
            // Task.Run moves the waiting onto a pool thread, while the evaluation itself is posted
            // to the main thread. The AutoResetEvent blocks the pool thread until the main-thread
            // block sets it, which happens after success and after a caught exception. The result
            // is null when WebView is null, when the script yields null, or when evaluation
            // throws.
            return await Task.Run(() =>
            {
                AutoResetEvent resultEvent = new AutoResetEvent(false);
                string result = null;
                NSApplication.SharedApplication.InvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Because of ConfigureAwait(false), the code after the await, including
                        // the result assignment and the Set, may run off the main thread.
                        var r = WebView != null ? await WebView.EvaluateJavaScriptAsync(js).ConfigureAwait(false) : null;
                        if (r != null)
                        {
                            result = r.ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Error while evaluating JS {e}");
                    }

                    resultEvent.Set();
                });
                resultEvent.WaitOne();
                return result;
            });
        }

        public async Task<SecureString> RetrievePasswordAsync(string js)
        {
            var authValue = await EvaluateJavaScriptAsync(js);
            // A failed or null evaluation gives null rather than an empty SecureString; an empty
            // script result gives an empty SecureString.
            if (authValue == null)
            {
                return null;
            }
            var password = new SecureString();
            // Copies the returned string one character at a time into the SecureString.
            foreach (char c in authValue!)
                password.AppendChar(c);

            return password;
        }

        public async Task<string> RetrievePageContentAsync()
        {
            return await EvaluateJavaScriptAsync(JavascriptInjector.RetrievePageContent).ConfigureAwait(false);
        }

        /// <summary>
        /// Intentionally has no effect on this platform.
        /// </summary>
        public void UncloakPage()
        {
        }

        /// <summary>
        /// Chooses the logo and the legal banner HTML from two sources. A non-null client branding
        /// dto takes precedence over assetDto. For example, with dto null, IsCoBranded true and the
        /// branded file missing, the CoBranded metric is still emitted and the default WSLogo is
        /// shown.
        /// </summary>
        public void SetCobrandingAssets(PlatformWsAssetsDto assetDto, ClientBrandingDto dto, string legalTextViewer)
        {
            // The legal banner gets its own navigation delegate, which sends links out to the
            // system instead of loading them in place.
            LegalTextWebView.NavigationDelegate = new LegalTextWebViewNavigationDelegate();
            // Setting drawsBackground to false through key-value coding stops the web view
            // painting its own background, so the controller's background shows through.
            LegalTextWebView.SetValueForKey(NSObject.FromObject(false), (NSString)"drawsBackground");
            string legalDescription = null;
            if (dto == null  )
            {
                // Comparing with true treats a null assetDto the same as one that is not
                // co-branded.
                if (assetDto?.IsCoBranded == true)
                {
                    Metric.Emit(Operation.CoBranding, MetricName.CoBranded);
                    if (File.Exists(assetDto.WorkSpaceBrandedUrlFullPath))
                    {
                        LogoImageView.Image = new NSImage(assetDto.WorkSpaceBrandedUrlFullPath);
                    }
                    else
                    {
                        LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                    }
                }
                else
                {
                    LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                }

                // Uses assetDto's banner text, which is null when assetDto is null, with the
                // client-branded flag false.
                legalDescription = Presenter.CreateLegalBannerHtmlString(assetDto?.BannerDescription, false, legalTextViewer);
            }
            else
            {
                // The localized default text stays in use unless a client-branded en_US login
                // message replaces it.
                var legalText = LocalizedStrings.DEFAULT_LEGAL_DESCRIPTION;
                if (dto.DeviceTypeOsx != null)
                {
                    Metric.Emit(Operation.CoBranding, MetricName.ClientBranded);
                    if (dto.DeviceTypeOsx.LogoUrl != null)
                    {
                        // The NSUrl is disposed once the image has been created from it.
                        using (var url = new NSUrl(dto.DeviceTypeOsx.LogoUrl))
                        {
                            LogoImageView.Image = new NSImage(url);
                        }
                    }
                    else
                    {
                        LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                    }

                    // Only the en_US entry is consulted; a message given only for other locales
                    // leaves the default text.
                    if (dto.DeviceTypeOsx.LoginMessage != null && dto.DeviceTypeOsx.LoginMessage.TryGetValue("en_US", out var loginMessage))
                    {
                        legalText = loginMessage;
                    }
                    // The only path that passes true as the client-branded flag to the presenter.
                    legalDescription = Presenter.CreateLegalBannerHtmlString(legalText, true, legalTextViewer);
                }
                else
                {
                    LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                    legalDescription = Presenter.CreateLegalBannerHtmlString(legalText, false, legalTextViewer);
                }
            }

            // Loaded with a null base URL.
            LegalTextWebView.LoadHtmlString(legalDescription, null);
        }

        /// <summary>
        /// Any navigation inside the legal banner whose URL has a path, such as a clicked link, is
        /// stopped and passed to NSWorkspace to open; navigations without a path continue in place.
        /// </summary>
        class LegalTextWebViewNavigationDelegate : WKNavigationDelegate
        {
            [Export("webView:didStartProvisionalNavigation:")]
            public override void DidStartProvisionalNavigation(WKWebView webView, WKNavigation navigation)
            {
                if (webView.Url.Path == null)
                {
                    return;
                }

                webView.StopLoading();
                NSWorkspace.SharedWorkspace.OpenUrl(webView.Url);
            }
        }

        /// <summary>
        /// Reads NSHttpCookieStorage.SharedStorage for _loginUrl, a different store from the web
        /// view's WKWebsiteDataStore that DeleteCookies clears. Only name and value are copied, and
        /// the sequence is rebuilt on every enumeration.
        /// </summary>
        public IEnumerable<Cookie> Cookies
        {
            get
            {
                var nsCookies = NSHttpCookieStorage.SharedStorage.CookiesForUrl(_loginUrl);

                foreach (var cookie in nsCookies)
                {
                    yield return new Cookie()
                    {
                        Name = cookie.Name,
                        Value = cookie.Value
                    };
                }
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The view must be layer-backed before its layer's background colour can be set.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.WARPDRIVE_BACKGROUND.CGColor;

            // This controller receives both the page's navigation callbacks and its posted script
            // messages.
            WebView.NavigationDelegate = this;
            WebView.Configuration.UserContentController.AddScriptMessageHandler(this, NATIVE_BRIDGE_NAME);
            SetLocalizedStrings();
            // The background image and the legal banner are removed from the accessibility tree.
            BackgroundImageView.Cell.AccessibilityElement = false;
            LegalTextWebView.AccessibilityHidden = true;
            LegalTextWebView.AccessibilityElement = false;
            LegalTextWebView.AccessibilityEnabled = false;
            LegalTextWebView.AccessibilityChildren = Array.Empty<NSObject>();
            LegalBannerDescription.Cell.AccessibilityElement = false;

            // Sleep pauses the presenter's auth page refresh and wake restarts it; both observers
            // live until OnDispose.
            _sleepObserver = NSWorkspace.Notifications.ObserveWillSleep((sender, e) =>
            {
                Log.Info("Mac will sleep, pausing auth page refresh polling");
                Presenter.PauseAuthPageRefresh();
            });

            _wakeObserver = NSWorkspace.Notifications.ObserveDidWake((sender, e) =>
            {
                Log.Info("Mac woke up, resuming auth page refresh polling");
                Presenter.StartAuthPageRefresh();
            });

            Log.Debug("WD authenticate page ViewDidLoad finished");
        }
        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
            Log.Info("ViewDidLayout called");
        }
        // Creates the banner view controller
        private void SetUpUpdateBanner()
        {
            // Repeat calls do nothing after the first one creates the banner.
            if (bannerViewController != null)
                return;

            // The width is captured before the banner is added and then pinned, so adding the
            // banner cannot change the view's width.
            var width = View.Frame.Width;

            bannerViewController = new UpdateNotificationBannerViewController();
            bannerViewController.OnClose += HandleBannerClose;
            bannerViewController.OnReleaseNotesClicked += HandleReleaseNotes;
            AddChildViewController(bannerViewController);
            View.AddSubview(bannerViewController.View);
            bannerViewController.View.TranslatesAutoresizingMaskIntoConstraints = false;
            // The banner is pinned to the top, leading and trailing edges; its height is left to
            // the banner's own layout.
            NSLayoutConstraint.ActivateConstraints(new[]
            {
                bannerViewController.View.TopAnchor.ConstraintEqualTo(View.TopAnchor),
                bannerViewController.View.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor),
                bannerViewController.View.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor)
            });
            // The banner starts hidden; SetClientUpdateBannerVisibility reveals it.
            bannerViewController.View.Hidden = true;
            View.WidthAnchor.ConstraintEqualTo(width).Active = true;

            AdjustLogoConstraints();
        }

        private void AdjustLogoConstraints()
        {
            if (LogoImageView != null)
            {
                LogoImageView.TranslatesAutoresizingMaskIntoConstraints = false;
                var topConstraints = new List<NSLayoutConstraint>();

                // Collects every top constraint of the logo held by the root view so the new one
                // cannot conflict with the designer's.
                foreach (var constraint in View.Constraints)
                {
                    if (constraint.FirstItem == LogoImageView && constraint.FirstAttribute == NSLayoutAttribute.Top)
                        topConstraints.Add(constraint);
                }

                foreach (var constraint in topConstraints)
                {
                    View.RemoveConstraint(constraint);
                }

                // Places the logo 18 points below the view top; the banner code later swaps this
                // for a constraint to the banner bottom.
                _logoTopConstraint = NSLayoutConstraint.Create(LogoImageView, NSLayoutAttribute.Top,
                    NSLayoutRelation.Equal, View, NSLayoutAttribute.Top, 1.0f, 18);
                _logoTopConstraint.Active = true;

                // Reports the logo as greater than whatever it is compared with, which moves it
                // later in subview order; later subviews are drawn above earlier ones, such as the
                // banner.
                View.SortSubviews((v1, v2) =>
                {
                    if (v1 == LogoImageView)
                    {
                        return NSComparisonResult.Descending;
                    }
                    return NSComparisonResult.Same;
                });
            }
            else
            {
                Log.Info("Logo image view not found!");
            }
        }

        private void HandleBannerClose()
        {
            SetClientUpdateBannerVisibility(false);
        }

        private void HandleReleaseNotes(string url)
        {
            // Blank URLs are ignored, and with no device set nothing is opened either.
            if (!string.IsNullOrWhiteSpace(url))
            {
                _device?.LaunchUrl(url);
            }
        }

        /// <summary>
        /// Showing creates the banner if needed, raises the web view's minimum height, fixes the
        /// tab order, then reveals the banner and hangs the logo below it; hiding reverses the
        /// visibility and the logo position. Any exception is logged and counted as a fault instead
        /// of being thrown.
        /// </summary>
        public void SetClientUpdateBannerVisibility(bool show)
        {
            try
            {
                // Hiding a banner that was never created is a no-op.
                if (!show && bannerViewController == null)
                    return;
                if (show)
                {
                    SetUpUpdateBanner();
                    if (bannerViewController != null)
                    {
                        // The version text falls back to "Unknown" when no device is set.
                        bannerViewController.ShowBanner(_device?.ProductVersion ?? "Unknown", OSX_RELNOTES_LINK);
                    }
                    else
                    {
                        Log.Error("Failed to create banner view controller");
                        Metric.Emit(Operation.MacOSClientUpdateBanner, MetricResult.Fault);
                        return;
                    }

                    // Only constraints held by WebView itself are searched; the first height
                    // constraint with a greater-or-equal relation gets a new minimum of 273
                    // points.
                    var webViewHeightConstraint = WebView?.Constraints?.FirstOrDefault(c =>
                        c.FirstAttribute == NSLayoutAttribute.Height &&
                        c.Relation == NSLayoutRelation.GreaterThanOrEqual);

                    if (webViewHeightConstraint != null)
                    {
                        webViewHeightConstraint.Constant = 273;
                    }

                    if (bannerViewController.StyledReleaseButton != null && bannerViewController.StyledCloseButton != null)
                    {
                        // Keyboard focus moves from the release notes button to the close button
                        // and then to the web view.
                        bannerViewController.StyledReleaseButton.NextKeyView = bannerViewController.StyledCloseButton;
                        bannerViewController.StyledCloseButton.NextKeyView = WebView;
                    }
                }
                if (bannerViewController?.View == null)
                {
                    Log.Error("Banner view controller or its view is null, cannot proceed with animation");
                    Metric.Emit(Operation.MacOSClientUpdateBanner, MetricResult.Fault);
                    return;
                }
                // The 0.3-second ease-in-out context wraps the visibility change, the keyboard
                // access change and the logo constraint swap.
                NSAnimationContext.RunAnimation(context =>
                {
                    context.Duration = 0.3;
                    context.TimingFunction = CoreAnimation.CAMediaTimingFunction.FromName(CoreAnimation.CAMediaTimingFunction.EaseInEaseOut);

                    bannerViewController.View.Hidden = !show;
                    bannerViewController.SetKeyboardAccessible(show);

                    // This is null only when AdjustLogoConstraints found no logo, in which case
                    // the logo's layout is left untouched.
                    if (_logoTopConstraint != null)
                    {
                        View.RemoveConstraint(_logoTopConstraint);
                        if (show)
                        {
                            _logoTopConstraint = NSLayoutConstraint.Create(LogoImageView, NSLayoutAttribute.Top,
                                NSLayoutRelation.Equal, bannerViewController.View, NSLayoutAttribute.Bottom, 1.0f, 18);
                        }
                        else
                        {
                            _logoTopConstraint = NSLayoutConstraint.Create(LogoImageView, NSLayoutAttribute.Top,
                                NSLayoutRelation.Equal, View, NSLayoutAttribute.Top, 1.0f, 18);
                        }
                        _logoTopConstraint.Active = true;
                    }
                    // Applies the swapped constraint to the view tree immediately.
                    View.LayoutSubtreeIfNeeded();
                });
                Log.Info($"Update banner displayed: {show}");
            }
            catch (Exception e)
            {
                Log.Error("Error in SetClientUpdateBannerVisibility: " + e.Message, e);
                Metric.Emit(Operation.MacOSClientUpdateBanner, MetricResult.Fault);
            }
        }

        [Export("webView:didStartProvisionalNavigation:")]
        void DidStartProvisionalNavigation(WKWebView webView, WKNavigation navigation)
        {
            // Rebuilds the page URL as a System.Uri for the presenter.
            Uri url = new Uri(webView.Url.ToString());
            if (Presenter != null)
            {
                // The presenter decides which URLs end navigation; after stopping, focus moves to
                // the placeholder field so it leaves the web view.
                if (Presenter.ShouldStopNavigating(url))
                {
                    _stoppedNavigating = true;
                    webView.StopLoading();
                    FocusPlaceholder.BecomeFirstResponder();
                }
                //catchup presenter with navigating url
                Presenter.WebPageNavigating(url);
            }
        }

        [Export("webView:didFailNavigation:withError:")]
        void DidFailNavigation(WKWebView webView, WKNavigation navigation, NSError error)
        {
            // Both failure callbacks share WarpDrivePageLoadFailed.
            WarpDrivePageLoadFailed(error);
        }

        [Export("webView:didFailProvisionalNavigation:withError:")]
        void DidFailProvisionalNavigation(WKWebView webView, WKNavigation navigation, NSError error)
        {
            // Failures before the first response are handled the same way as failures later in the
            // load.
            WarpDrivePageLoadFailed(error);
        }

        /// <summary>
        /// No action is taken when a page finishes loading.
        /// </summary>
        [Export("webView:didFinishNavigation:")]
        void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
        {
        }

        void WarpDrivePageLoadFailed(NSError error)
        {
            // no error page when the navigation was stopped on purpose
            if (this._stoppedNavigating)
            {
                return;
            }
            // The fault metric carries the NSError code, converted to a string, as its error code
            // dimension.
            Metric.Emit(Operation.WarpDriveAuthenticationPage, MetricName.Faults, 1,
                new KeyValuePair<Dimension, string>(Dimension.ErrorCode, error.Code.ToString()));
            Log.Debug("Fail to load WarpDrive URL. Error : " + error.ToString());
            ShowErrorView(error.LocalizedDescription);
        }

        /// <summary>
        /// Only client-certificate challenges are handled here. The user's choice is awaited
        /// synchronously, and the completion handler is called exactly once on each path: with the
        /// chosen identity, or with default handling on any error or cancellation.
        /// </summary>
        [Export("webView:didReceiveAuthenticationChallenge:completionHandler:")]
        public virtual void DidReceiveAuthenticationChallenge(WKWebView webView, NSUrlAuthenticationChallenge challenge, Action<NSUrlSessionAuthChallengeDisposition, NSUrlCredential> completionHandler)
        {
            NSUrlProtectionSpace protectionSpace = challenge.ProtectionSpace;
            string host = protectionSpace.Host;
            int port = (int)protectionSpace.Port;
            string authenticationMethod = challenge.ProtectionSpace.AuthenticationMethod;
            Log.Debug($"WKWebView DidReceiveAuthenticationChallenge called while accessing host : {host} and port : {port} with authentication method {authenticationMethod}");

            SecIdentity identity = null;

            // Server trust and other authentication methods are left to WebKit's default handling.
            if (!CLIENT_CERTIFICATE_AUTH_METHOD.Equals(authenticationMethod))
            {
                completionHandler(NSUrlSessionAuthChallengeDisposition.PerformDefaultHandling, null);
                return;
            }

            try
            {
                // Null comes back only when the keychain query returns null; an empty map still
                // goes on to the dialog.
                var identities = GetCertificates();
                if (identities == null)
                {
                    HandleClientCertificateSelectionError(
                        "No valid certificates found for user.",
                        completionHandler
                    );
                    return;
                }
                // The dialog lists the display strings built by GetCertificates, and its task
                // resolves to the chosen one.
                var selectedCertName = this._smartCardService.ShowCertDialog(identities.Keys.ToArray()).Task;

                string selectedCertIdentifier = null;
                // The callback thread blocks here until the user answers. If the dialog task
                // faults, reading Result throws inside the continuation, Wait rethrows it, and the
                // catch below handles it.
                selectedCertName.ContinueWith(selectedCertNameTask =>
                {
                    selectedCertIdentifier = selectedCertNameTask.Result;
                    Log.Debug("User selected certificate: " + selectedCertIdentifier);
                }).Wait();

                // A null selection means the user made no choice, so no credential is offered.
                if (selectedCertIdentifier == null)
                {
                    HandleClientCertificateSelectionError(
                        "No certificate was selected by user.",
                        completionHandler
                    );
                    return;
                }

                // A display string that is not in the map throws KeyNotFoundException, which ends
                // in the catch.
                identity = identities[selectedCertIdentifier];
                Log.Debug("User selected certificate : " + selectedCertIdentifier);

                // Stored before the completion handler runs, so RetrieveSmartCardCert returns the
                // certificate that was actually sent.
                _selectedCertificate = identity.Certificate.ToX509Certificate2();
                Metric.Emit(Operation.PCAUserUpdateCertificates, MetricResult.Success);

                // The credential sends only the chosen certificate as its chain, and persistence
                // None keeps it from being saved.
                completionHandler(
                    NSUrlSessionAuthChallengeDisposition.UseCredential,
                    new NSUrlCredential(
                        identity,
                        new SecCertificate[] { identity.Certificate },
                        NSUrlCredentialPersistence.None
                    ));
            }
            catch (Exception e)
            {
                Log.Error($"Exception : {e}");
                HandleClientCertificateSelectionError(
                    "Exception encountered while trying to get user to select a certificate.",
                    completionHandler
                );
            }
        }

        /// <summary>
        /// Builds a map from a readable description to an identity, using currently valid
        /// certificates in the com.apple.token access group. Only certificates whose keychain
        /// identity has a private key are included, since only those can sign a client
        /// authentication.
        /// </summary>
        private IDictionary<string, SecIdentity> GetCertificates()
        {
            IDictionary<string, SecIdentity> certMap = new Dictionary<string, SecIdentity>();
            var validCertificates = SecKeyChain.QueryAsData(
                new SecRecord(SecKind.Certificate)
                { AccessGroup = "com.apple.token", MatchValidOnDate = NSDate.Now }, -1);

            if (validCertificates == null)
            {
                Log.Info("Cannot find certificates in System Keychain");
                return null;
            }

            foreach (NSData nsData in validCertificates)
            {
                using SecCertificate certificate = new SecCertificate(nsData);
                if (certificate == null)
                    continue;
                SecIdentity certificateIdentity = SecKeyChain.FindIdentity(certificate);

                if (certificateIdentity != null && certificateIdentity.PrivateKey != null)
                {
                    Log.Debug("Found a valid smart card certificate " + certificate.SubjectSummary);
                    var x509Certificate = certificate.ToX509Certificate2();
                    // The key shows name, subject, validity range and serial number; two
                    // certificates producing identical text share one entry, and the later one
                    // wins.
                    var certName = $"Name: {x509Certificate.GetNameInfo(X509NameType.SimpleName, true)} {Environment.NewLine} " +
                        $"Subject: {x509Certificate.Subject} {Environment.NewLine} " +
                        $"Expires: {x509Certificate.NotBefore} to {x509Certificate.NotAfter} {Environment.NewLine} " +
                        $"Serial: {x509Certificate.GetSerialNumberString()}";
                    certMap[certName] = certificateIdentity;
                }
            }
            return certMap;
        }

        /// <summary>
        /// Logs a warning, counts an error metric and falls back to default handling, so the
        /// request continues without a client certificate.
        /// </summary>
        private void HandleClientCertificateSelectionError(String message, Action<NSUrlSessionAuthChallengeDisposition, NSUrlCredential> completionHandler)
        {
            Log.Warning("Issues with selecting client certificate. " + message);
            Metric.Emit(Operation.PCAUserUpdateCertificates, MetricResult.Error);
            completionHandler(NSUrlSessionAuthChallengeDisposition.PerformDefaultHandling, null);
        }

        /// <summary>
        /// Hides the web view and both buttons and shows a message panel instead. The panel is
        /// created once at a fixed frame, and later calls only replace its message.
        /// </summary>
        void ShowErrorView(string errorMessage)
        {
            WebView.Hidden = true;
            RememberMeButton.Hidden = true;
            ChangeRegistrationCodeButton.Hidden = true;

            // Something went wrong on loading, lets notify the user.
            if (_errView == null)
            {
                _errView = new GenericErrorView(new CGRect(new CGPoint(22, 85), new CGSize(330, 500)));
                _errView.NavigateButton.Target = this;
                // The selector string must match the Export name on Retry for the button to reach
                // the presenter.
                _errView.NavigateButton.Action = new Selector("Retry");
                _errView.NavigateButton.Title = LocalizedStrings.RETRY;
                View.AddSubview(_errView, NSWindowOrderingMode.Above, null);
            }
            _errView.ErrorMessageLabel.StringValue = errorMessage;
        }

        [Export("Retry")]
        void Retry()
        {
            Presenter?.Retry();
        }

        [Action("ChangeRegistrationCodeClicked:")]
        void ChangeRegistrationCodeClicked(NSButton sender)
        {
            Presenter?.SelectRegistrationCode();
        }

        [Action("OnRememberMeClicked:")]
        async void OnRememberMeClicked(NSButton sender)
        {
            // Reads the checkbox state after the click has toggled it.
            var userEnabled = sender.State == NSCellStateValue.On;
            await Presenter.SetRememberMeFromUiAsync(userEnabled);
        }

        public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
        {
            // The message body is passed on as a string; a missing message or body passes null.
            Presenter?.HandleJSCallback(message?.Body?.ToString());
        }

        #region Localization
        /// <summary>
        /// Matches the event handler signature so it can be subscribed directly to a language
        /// change event.
        /// </summary>
        public void LanguageChanged(object sender, EventArgs args)
        {
            SetLocalizedStrings();
        }

        private void SetLocalizedStrings()
        {
            var stringAttributes = new AppKit.NSStringAttributes();
            stringAttributes.ForegroundColor = Style.HOVER_NORMAL_BUTTON_FONT_COLOR;
            var title = new NSAttributedString(LocalizedStrings.KEEP_ME_LOGGED_IN, stringAttributes);
            RememberMeButton.AttributedTitle = title;

            ChangeRegistrationCodeButton.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.CHANGE_REGISTRATION_CODE, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);

            // The banner text is refreshed only while the banner is visible.
            if (bannerViewController != null && bannerViewController.View != null && !bannerViewController.View.Hidden)
            {
                bannerViewController.ShowBanner(_device.ProductVersion, OSX_RELNOTES_LINK);
            }
        }

        #endregion

        /// <summary>
        /// The cookie store calls back asynchronously, so deletion finishes after this method
        /// returns. A cookie matches when the login host equals its domain or is a subdomain of it:
        /// host login.example.com becomes .login.example.com, which ends with .example.com for a
        /// cookie domain of .example.com, but not with .other.com.
        /// </summary>
        public void DeleteCookies()
        {
            var cookieStorage = WebView.Configuration.WebsiteDataStore.HttpCookieStore;

            cookieStorage.GetAllCookies(cookies =>
            {
                foreach (var cookie in cookies.Where(c => ("." + _loginUrl?.Host).EndsWith("." + c.Domain.TrimStart('.'))))
                {
                    Log.Debug($" Deleting Cookie : {cookie.Name} for URL {this._loginUrl}");
                    cookieStorage.DeleteCookie(cookie, null);
                }
            });
        }

        /// <summary>
        /// Banner events are unsubscribed and the script handler is removed before
        /// ReleaseDesignerOutlets sets WebView to null; the sleep and wake observers are disposed
        /// last.
        /// </summary>
        public override void OnDispose()
        {
            if (bannerViewController != null)
            {
                bannerViewController.OnClose -= HandleBannerClose;
                bannerViewController.OnReleaseNotesClicked -= HandleReleaseNotes;
            }
            WebView?.Configuration.UserContentController.RemoveScriptMessageHandler(NATIVE_BRIDGE_NAME);
            ReleaseDesignerOutlets();
            base.OnDispose();

            _sleepObserver?.Dispose();
            _wakeObserver?.Dispose();
        }

        /// <summary>
        /// Returns the certificate from the most recent successful client-certificate challenge, or
        /// null if none has completed.
        /// </summary>
        X509Certificate2 IWarpDriveAuthenticationPresenterOutput.RetrieveSmartCardCert()
        {
            return this._selectedCertificate;
        }

        public void ShowConnectionAliasRegion(string regionName)
        {
            MRRInfoBox.Hidden = false;
            // The region name is inserted into the localized one-way data sync message, and both
            // the box and the label are revealed.
            ConnectionAliasLabel.StringValue = string.Format(LocalizedStrings.MRR_ONE_WAY_DATA_SYNC, regionName);
            ConnectionAliasLabel.Hidden = false;
        }

        internal void setDevice(IDevice device)
        {
            _device = device;
        }
    }
}
