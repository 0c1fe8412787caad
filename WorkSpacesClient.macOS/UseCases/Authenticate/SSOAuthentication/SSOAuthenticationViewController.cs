/*
 * Drives the SSO sign-in screen. The presenter caches a sign-in URL through SetSignInUrl and
 * enables the launch button with UncloakPage; a click then opens that URL through the injected
 * device. Sleep and wake notifications pause and restart the presenter's auth page polling. A
 * failure adds a one-time error view whose Retry button calls back into the presenter. An optional
 * update banner is created lazily and shown or hidden with animation, cookie methods act on the
 * process-wide shared cookie storage, and OnDispose detaches banner handlers, outlets and the
 * sleep and wake observers.
 */
using System;
using System.Collections.Generic;
using AppKit;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.Util;
using WorkSpacesClient.macOS.Util.Error;
using WorkSpacesClient.macOS.UI;
using Constant = WorkSpacesClient.macOS.UI.Constant;
using WebKit;
using Foundation;
using CoreGraphics;
using CoreAnimation;
using WorkSpacesClient.Common.Services.Metrics;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.SSOAuthentication
{
    [Register("SSOAuthenticationViewController")]
    public class SSOAuthenticationViewController : BaseViewController<ISSOAuthenticationPresenterInput>,
        IWKNavigationDelegate, ISSOAuthenticationPresenterOutput
    {
        /// <summary>
        /// Holds the URL from SetSignInUrl; while it is null or blank, the launch button does
        /// nothing.
        /// </summary>
        private SSOUrl _cachedSsoUrl;
        /// <summary>
        /// Created by the first ShowErrorView call; once it is non-null, later failures add no new
        /// view.
        /// </summary>
        private GenericErrorView _errView;
        /// <summary>
        /// Set by setDevice from the router; used to open URLs and to read the product version,
        /// each use guarded against null.
        /// </summary>
        private IDevice _device;
        /// <summary>
        /// Created lazily by SetUpUpdateBanner; it stays null until the banner is first asked to
        /// show.
        /// </summary>
        private UpdateNotificationBannerViewController bannerViewController;
        /// <summary>
        /// Notification tokens from ViewDidLoad, kept so OnDispose can dispose them and stop the
        /// callbacks.
        /// </summary>
        private NSObject _sleepObserver;
        private NSObject _wakeObserver;

        // link to osx release notes
        private const string OSX_RELNOTES_LINK =
            "https://docs.vendor.example/userguide/desktop-osx-client.html#osx-release-notes";

        /// <summary>
        /// Casts the base View, so the nib's root view must be an SSOAuthenticationView or the cast
        /// throws.
        /// </summary>
        public new SSOAuthenticationView View => (SSOAuthenticationView)base.View;

        public SSOAuthenticationViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Foundation.Export("initWithCoder:")]
        public SSOAuthenticationViewController(Foundation.NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Called from AwakeFromNib and again on language change, so the button title and
        /// description follow the current localization.
        /// </summary>
        private void SetStrings()
        {
            SsoLaunchButton.Title = LocalizedStrings.SSO_CONTINUE_SIGN_IN_BUTTON;
            SignInDescription.Value = LocalizedStrings.SSO_SIGN_IN_DESCRIPTION;
        }

        #region Lifecycle

        public SSOAuthenticationViewController() : base("SSOAuthenticationView", NSBundle.MainBundle)
        {
        }
        
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // The launch button stays disabled until the presenter calls UncloakPage.
            SsoLaunchButton.Enabled = false;
            SetStrings();
        }
        
        public void SetSignInUrl(SSOUrl ssoInitiateUrl)
        {
            _cachedSsoUrl = ssoInitiateUrl;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Register for sleep notification
            _sleepObserver = NSWorkspace.Notifications.ObserveWillSleep((sender, e) =>
            {
                Log.Info("Mac will sleep, pausing auth page refresh polling");
                // Presenter is read with ?. when the notification fires, so a notification with no
                // presenter attached does nothing.
                Presenter?.PauseAuthPageRefresh();
            });

            // Register for wake notification
            _wakeObserver = NSWorkspace.Notifications.ObserveDidWake((sender, e) =>
            {
                Log.Info("Mac woke up, resuming auth page refresh polling");
                Presenter?.StartAuthPageRefresh();
            });

            Log.Debug("SSO authenticate page ViewDidLoad finished");
        }

        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
        }

        public void UncloakPage()
        {
            SsoLaunchButton.Enabled = true;
        }

        public void AuthFailed(string errorMessage)
        {
            // The presenter's message text goes straight into the error view's label.
            ShowErrorView(errorMessage);
        }

        private void ShowErrorView(string errorMessage)
        {
            // The change-registration button is hidden on every failure, even when the error view
            // already exists and the new message is dropped.
            ChangeRegistrationCodeButton.Hidden = true;

            // At most one error view is added here, so a second failure leaves the first message
            // on screen.
            if (_errView != null)
            {
                return;
            }

            // Fixed frame with origin 22,85 and size 330x500 in the view's coordinates, not driven
            // by layout constraints.
            _errView = new GenericErrorView
            (
                new CGRect(
                    new CGPoint(x: 22, y: 85),
                    new CGSize(width: 330, height: 500)
                )
            );

            // Target plus the Retry selector wire the button to the exported Retry method below;
            // the selector string must match its Export name.
            _errView.NavigateButton.Target = this;
            _errView.NavigateButton.Action = new ObjCRuntime.Selector("Retry");
            _errView.ErrorMessageLabel.StringValue = errorMessage;
            _errView.NavigateButton.Title = LocalizedStrings.RETRY;
            View.AddSubview(_errView);
        }
        
        /// <summary>
        /// Exported so the selector set on the error view's button can reach this private method
        /// from Objective-C.
        /// </summary>
        [Export("Retry")]
        private void Retry()
        {
            Log.Debug("Retry event received.");
            Presenter?.Retry();
        }

        public void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, ClientBrandingDto cobrandingDto,
            string legalTextViewer)
        {
            // Branding arguments are ignored; only a debug line is logged.
            Log.Debug("Co-branding assets are not supported in this view");
        }

        #endregion

        public void ShowTimeOutError()
        {
            Log.Warning("Time out during SSO authentication process.");
            // Asks the presenter to move to its page-load timeout error page.
            Presenter?.NavigateToPageLoadedTimeOutErrorPage();
        }

        #region Actions

        [Action("ChangeRegistrationCodeClicked:")]
        private void ChangeRegistrationCodeClicked(NSButton sender)
        {
            Presenter?.SelectRegistrationCode();
        }

        [Action("LaunchSsoAuthUrl:")]
        private void LaunchSsoAuthUrl(NSButton sender)
        {
            // A missing URL object, a null, empty or whitespace URL, or a null device all result
            // in no action.
            if (!String.IsNullOrWhiteSpace(_cachedSsoUrl?.Url))
            {
                _device?.LaunchUrl(_cachedSsoUrl.Url);
            }
        }

        #endregion

        #region Localization

        public void LanguageChanged(object sender, EventArgs args)
        {
            Log.Debug("Language change event received.");
            // Rebuilds the link-styled attributed title, which SetStrings does not touch.
            ChangeRegistrationCodeButton.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.CHANGE_REGISTRATION_CODE, Constant.Style.LINK_TEXT_COLOR, Constant.Style.DEFAULT_FONT_SIZE);
            SetStrings();
        }
        #endregion

        #region Reauth
        /// <summary>
        /// Walks every cookie in the shared storage, removing cookies for all sites in this
        /// process, not only the SSO host.
        /// </summary>
        private static void DeleteAllCookies()
        {
            var cookies = NSHttpCookieStorage.SharedStorage;
            Log.Info("Clearing cookies for all urls.");

            foreach (var cookie in cookies.Cookies)
            {
                cookies.DeleteCookie(cookie);
            }
        }

        /// <summary>
        /// Always clears the whole store rather than a single URL's cookies.
        /// </summary>
        public void DeleteCookies()
        {
            Log.Debug(
                "For Sso view, deleting cookie for the specific log in url is insufficient.");

            DeleteAllCookies();
        }
        #endregion

        #region Proxy
        /// <summary>
        /// Set proxy settings.
        /// </summary>
        public void SetProxy(ProxySettings proxySettings)
        {
            // Proxy settings are only logged; nothing in this view applies them.
            if (proxySettings != null)
            {
                Log.Info("received proxy address: {@address}:{@port}", proxySettings.ProxyAddress, proxySettings.ProxyPort);
            }
            else
            {
                Log.Info("received null proxy settings, continue");
            }
        }

        #endregion Proxy

        /// <summary>
        /// Iterator: the shared storage is read each time the sequence is enumerated, and only name
        /// and value are copied, so domain, path and expiry are not carried over.
        /// </summary>
        public IEnumerable<System.Net.Cookie> Cookies
        {
            get
            {
                var nsCookies = NSHttpCookieStorage.SharedStorage.Cookies;
                foreach (var cookie in nsCookies)
                {
                    yield return new System.Net.Cookie
                    {
                        Name = cookie.Name,
                        Value = cookie.Value
                    };
                }
            }
        }

        public void CleanAuthResources()
        {
        }


        public void BringToFront()
        {
        }

        #region Client Update Banner

        /// <summary>
        /// Called by AuthenticateRouter's SSO configure callback; before that, URL launches and the
        /// version lookup see null.
        /// </summary>
        internal void setDevice(IDevice device)
        {
            _device = device;
        }

        private void SetUpUpdateBanner()
        {
            // This guard makes setup run once, so repeated show calls reuse one banner and its
            // handlers are not attached twice.
            if (bannerViewController != null)
            {
                return;
            }

            // Store the current width
            nfloat viewWidth = View.Frame.Width;

            // Initialize the banner view controller
            bannerViewController = new UpdateNotificationBannerViewController();
            // These subscriptions are removed in OnDispose and must stay paired with that cleanup.
            bannerViewController.OnClose += HandleBannerClose;
            bannerViewController.OnReleaseNotesClicked += HandleReleaseNotes;

            // Add view to view controller
            AddChildViewController(bannerViewController);
            View.AddSubview(bannerViewController.View);

            // Set up constraints
            bannerViewController.View.TranslatesAutoresizingMaskIntoConstraints = false;

            // Pins the banner to the top, leading and trailing edges of this view.
            NSLayoutConstraint.ActivateConstraints(new[]
            {
                bannerViewController.View.TopAnchor.ConstraintEqualTo(View.TopAnchor),
                bannerViewController.View.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor),
                bannerViewController.View.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor)
            });

            // Initially hide the banner without animation
            bannerViewController.View.Hidden = true;

            // Keep the view at the stored width
            View.WidthAnchor.ConstraintEqualTo(viewWidth).Active = true;
        }

        private void HandleBannerClose()
        {
            // Close hides the banner through the same animated path instead of removing it, so a
            // later show reuses it.
            SetClientUpdateBannerVisibility(false);
        }

        private void HandleReleaseNotes(string url)
        {
            // Opens the release-notes link through the device; blank URLs and a missing device are
            // ignored.
            if (!string.IsNullOrWhiteSpace(url))
            {
                _device?.LaunchUrl(url);
            }
        }

        /// <summary>
        /// Shows or hides the banner with animation
        /// </summary>
        public void SetClientUpdateBannerVisibility(bool show)
        {
            try
            {
                // Hiding a banner that was never created is a no-op; showing creates it on demand.
                if (!show && bannerViewController == null)
                {
                    return;
                }

                if (show)
                {
                    // Always ensure banner is properly initialized
                    SetUpUpdateBanner();
                    
                    if (bannerViewController != null)
                    {
                        // Falls back to the text Unknown when there is no device or no version.
                        bannerViewController.ShowBanner(_device?.ProductVersion ?? "Unknown", OSX_RELNOTES_LINK);
                    }
                    else
                    {
                        Log.Error("Failed to create banner view controller");
                        Metric.Emit(Operation.CLIENT_NOTIFICATION, MetricResult.Failure);
                        return;
                    }
                }

                // Shared check for both the show and hide paths before animating.
                if (bannerViewController?.View == null)
                {
                    Log.Error("Banner view controller or its view is null, cannot proceed with animation");
                    Metric.Emit(Operation.CLIENT_NOTIFICATION, MetricResult.Failure);

                    return;
                }
                    
                // Animate the banner in/out
                NSAnimationContext.RunAnimation((NSAnimationContext context) =>
                {
                    // Hidden is toggled and layout is refreshed inside this 0.3 second
                    // ease-in-ease-out animation context.
                    context.Duration = 0.3;
                    context.TimingFunction = CAMediaTimingFunction.FromName(CAMediaTimingFunction.EaseInEaseOut);

                    bannerViewController.View.Hidden = !show;
                    View.LayoutSubtreeIfNeeded();
                });
            }
            catch (Exception ex)
            {
                // Any exception is logged and counted as a client notification failure instead of
                // reaching the caller.
                Log.Error("Error in SetClientUpdateBannerVisibility: " + ex.Message, ex);
                Metric.Emit(Operation.CLIENT_NOTIFICATION, MetricResult.Failure);
            }
        }
        #endregion Client Update Banner
        
        /// <summary>
        /// Called when the view controller is being disposed
        /// </summary>
        public override void OnDispose()
        {
            // Removes the handlers added in SetUpUpdateBanner so the banner keeps no callbacks
            // into this controller.
            if (bannerViewController != null)
            {
                bannerViewController.OnClose -= HandleBannerClose;
                bannerViewController.OnReleaseNotesClicked -= HandleReleaseNotes;
            }

            // Outlets are disposed before the base cleanup, and the sleep and wake observers are
            // released after it.
            ReleaseDesignerOutlets();

            base.OnDispose();
            _sleepObserver?.Dispose();
            _wakeObserver?.Dispose();
        }
        
        [Outlet] private NSButton ChangeRegistrationCodeButton { get; set; }
        [Outlet] private NSButton SsoLaunchButton { get; set; }
        [Outlet] private NSText SignInDescription { get; set; }
        
        
        /// <summary>
        /// Explicitly release all retained outlet references during controller disposal
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            // Null-conditional calls skip any outlet the nib never connected.
            ChangeRegistrationCodeButton?.Dispose();
            SsoLaunchButton?.Dispose();
            SignInDescription?.Dispose();
        }
    }
}
