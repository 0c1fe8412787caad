/*
 * Controls a workspace status screen and is generic over the presenter input type, so derived
 * controllers can reuse it with their own presenters. The presenter drives it through output
 * methods: text setters, error states that swap the spinner for an error icon, setters that show
 * an action button or link and attach a handler navigating through the presenter, and SetWsAssets
 * for the logo. StartProgressBar switches to a timed view: it hides the status icon, shows the
 * progress bar and starts a one-second repeating timer. That timer counts down from 90 seconds and
 * then animates dots. OnDispose detaches handlers, releases outlets and stops the timer.
 */
using System;
using WorkSpacesClient.macOS.Infrastructure;
using Foundation;
using AppKit;
using ObjCRuntime;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using System.Timers;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using System.IO;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.UI;
using Constant = WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.macOS.UI.CustomView;

namespace WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase
{
    [Register("BaseWorkspaceStatusViewController")]
    public class BaseWorkspaceStatusViewController<T> : BaseViewController<T>, IBaseWorkspaceStatusPresenterOutput where T : class, IBaseWorkspaceStatusPresenterInput
    {
        /// <summary>
        /// Repeating one-second timer created by StartCountDown and invalidated in OnDispose.
        /// </summary>
        private NSTimer? _timer;
        /// <summary>
        /// Position in dotStates once the countdown has ended; it wraps to 0 after the last entry.
        /// </summary>
        private int dotIndex;
        /// <summary>
        /// Seconds left in the countdown. It also drives the progress bar value, whose maximum
        /// StartProgressBar sets to the same 90.
        /// </summary>
        private int _remainingTimeInSeconds = 90; // Set your initial countdown time
        /// <summary>
        /// Suffixes appended in turn to the starting-soon message after the countdown ends, giving
        /// a growing run of dots.
        /// </summary>
        string[] dotStates = { " ", " . ", " . . ", " . . . " };


        public BaseWorkspaceStatusViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BaseWorkspaceStatusViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public BaseWorkspaceStatusViewController() : base("BaseWorkspaceStatusView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        public override void ViewDidLoad()
        {
            // The progress bar stays hidden until StartProgressBar is called.
            ProgressBar.Hidden = true;
            base.ViewDidLoad();
        }

        public override void OnNavigateTo()
        {
            base.OnNavigateTo();

            // Guards against an unconnected outlet. The icon is dimmed to half opacity and spins
            // while the screen waits.
            if (AnimatableStatusIcon != null)
            {
                AnimatableStatusIcon.StatusIcon.AlphaValue = 0.5f;
                AnimatableStatusIcon.StartSpinningAnimation(NSImage.ImageNamed("spinner"));
            }
        }
        /// <summary>
        /// Both error methods set the message and replace the spinning icon with a static error
        /// image.
        /// </summary>
        public void ShowErrorWithRetry(string localizedMessage)
        {
            SetMessage(localizedMessage);
            AnimatableStatusIcon.ResetToStaticImage(NSImage.ImageNamed("error"));
        }
        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            SetMessage(localizedMessage);
            AnimatableStatusIcon.ResetToStaticImage(NSImage.ImageNamed("error"));
        }
        /// <summary>
        /// The label stays hidden for a null or empty username and shows the text otherwise.
        /// </summary>
        public void SetUsername(string username)
        {
            // hide by default
            Username.Hidden = true;

            if (!string.IsNullOrEmpty(username))
            {
                Username.Hidden = false;
                Username.StringValue = username;
            }
        }
        public void SetRegistrationCode(string registrationCode)
        {
            RegistrationCode.StringValue = registrationCode;
        }
        public void ShowErrorIcon()
        {
            AnimatableStatusIcon.ResetToStaticImage(NSImage.ImageNamed("error"));
        }
        public void HideActionButton()
        {
            ActionButton.Hidden = true;
        }
        public void HideBackToLoginLink()
        {
            BackToLoginLink.Hidden = true;
        }
        public void SetMessage(string message)
        {
            Message.StringValue = message;
        }
        public void SetTitle(string title)
        {
            Title.StringValue = title;
        }
        /// <summary>
        /// Subscribes on every call; ReleaseDesignerOutlets removes this handler together with
        /// CancelHandler.
        /// </summary>
        public void SetReconnectButton()
        {
            ActionButton.Title = LocalizedStrings.RECONNECT;
            ActionButton.Activated += ReconnectHandler;
            ActionButton.Hidden = false;
        }

        /// <summary>
        /// The attributed title uses the link color and the default font so the button reads as a
        /// link.
        /// </summary>
        public void SetChangeRegistrationLink()
        {
            ActionLink.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.CHANGE_REGISTRATION_CODE, Constant.Style.LINK_TEXT_COLOR, Constant.Style.DEFAULT_FONT_SIZE);
            ActionLink.Activated += ChangeRegCodeHandler;
            ActionLink.Hidden = false;
        }
        public void SetLoginLink()
        {
            BackToLoginLink.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.BACK_TO_LOGIN_PAGE, Constant.Style.LINK_TEXT_COLOR, Constant.Style.DEFAULT_FONT_SIZE);
            BackToLoginLink.Activated += BackToLoginHandler;
            BackToLoginLink.Hidden = false;
        }
        /// <summary>
        /// Virtual so derived controllers can change the cancel button. In the base wiring,
        /// CancelHandler sends the user to the reconnect flow.
        /// </summary>
        public virtual void SetCancelButton()
        {
            ActionButton.Title = LocalizedStrings.CANCEL_BUTTON;
            ActionButton.Activated += CancelHandler;
            ActionButton.Hidden = false;
        }
        /// <summary>
        /// The handlers use null-conditional calls, so a click arriving when Presenter is null does
        /// nothing.
        /// </summary>
        public virtual void ReconnectHandler(object sender, EventArgs args)
        {
            Presenter?.NavigateToReconnectUseCase();
        }

        public virtual void ChangeRegCodeHandler(object sender, EventArgs args)
        {
            Presenter?.NavigateToRegistrationUseCase();
        }

        public virtual void BackToLoginHandler(object sender, EventArgs args)
        {
            Presenter?.NavigateToBeginPreSessionUseCase();
        }

        public virtual void CancelHandler(object sender, EventArgs args)
        {
            Presenter?.NavigateToReconnectUseCase();
        }

        /// <summary>
        /// A maximum of 90 matches the 90-second countdown, so the bar is full when the count
        /// reaches zero. The countdown continues from the current _remainingTimeInSeconds, which is
        /// not reset here.
        /// </summary>
        public void StartProgressBar(string username, string regCode)
        {

            ProgressBar.Hidden = false;
            ProgressBar.MaxValue = 90;
            ProgressBar.DoubleValue = 0;

            // The username line is hidden for null or empty input; the "N/A" fallback only fills
            // the text of that hidden label.
            ProgressBarUsername.Hidden = string.IsNullOrEmpty(username);
            ProgressBarUsername.StringValue = string.Format(LocalizedStrings.PROGRESS_BAR_USERNAME, username ?? "N/A");
            ProgressBarRegistrationCode.StringValue = string.Format(LocalizedStrings.PROGRESS_BAR_REGISTRATIONCODE, regCode);
            ProgressBar.ProgressColor = NSColor.Orange;

            // The spinner is hidden so that only the progress bar shows.
            AnimatableStatusIcon.Hidden = true;
            StartCountDown();
        }

        public void HideActionButtonsAndLinks()
        {
            ActionButton.Hidden = true;
            ActionLink.Hidden = true;
            BackToLoginLink.Hidden = true;
        }

        /// <summary>
        /// Chooses the logo in this order: a macOS logo URL from the client branding, then an
        /// existing co-branded file from the platform assets, then the bundled "WSLogo" image. Each
        /// branded choice emits its own metric with a value of 1.
        /// </summary>
        public void SetWsAssets(PlatformWsAssetsDto platformAssets, ClientBrandingDto cobrandingDto)
        {
            if (cobrandingDto?.DeviceTypeOsx != null)
            {
                if (!string.IsNullOrEmpty(cobrandingDto.DeviceTypeOsx?.LogoUrl))
                {
                    Metric.Emit(Operation.scopeNone, MetricName.ClientBrandedCustomization, value: 1);

                    // The NSUrl is disposed at the end of the block. The return keeps the later
                    // branches from replacing this logo.
                    using var imageURL = new NSUrl(cobrandingDto.DeviceTypeOsx.LogoUrl);
                    LogoImageView.Image = new NSImage(imageURL);
                    return;
                }
            }

            // The file existence check falls back to the default logo when the co-branded path is
            // missing on disk.
            if (platformAssets?.IsCoBranded == true && File.Exists(platformAssets.WorkSpaceBrandedUrlFullPath))
            {
                Metric.Emit(Operation.scopeNone, MetricName.ClientBrandedCorporate, value: 1);
                LogoImageView.Image = new NSImage(platformAssets.WorkSpaceBrandedUrlFullPath);
            }
            else
            {
                LogoImageView.Image = NSImage.ImageNamed("WSLogo");
            }
        }

        /// <summary>
        /// Releasing the outlets first detaches their handlers. The timer is then invalidated so it
        /// stops firing.
        /// </summary>
        public override void OnDispose()
        {
            ReleaseDesignerOutlets();
            _timer?.Invalidate();
            base.OnDispose();
        }

        private void StartCountDown()
        {
            // The timer is scheduled on the current run loop, so ticks arrive on the thread that
            // called StartProgressBar.
            _timer = NSTimer.CreateRepeatingScheduledTimer(TimeSpan.FromSeconds(1), Timer_Tick);
        }

        /// <summary>
        /// Worked example: starting from 90, the first tick leaves 89, sets the bar to 1 and shows
        /// "01:29"; with 60 left it shows "01:00". The tick that reaches 0 sets the bar to 90 and
        /// shows the starting-soon message with no dots. Later ticks take the else branch and
        /// append dotStates[0], [1], [2], [3], then [0] again.
        /// </summary>
        private void Timer_Tick(NSTimer timer)
        {
            if (_remainingTimeInSeconds > 0)
            {
                _remainingTimeInSeconds--;
                ProgressBar.DoubleValue = 90 - _remainingTimeInSeconds;
                int minutes = _remainingTimeInSeconds / 60;
                int seconds = _remainingTimeInSeconds % 60;

                // D2 pads each part to two digits, so 65 seconds left reads "01:05".
                string remainingTimeString = $"{minutes:D2}:{seconds:D2}";

                ProgressBarText.StringValue = string.Format(LocalizedStrings.WORKSPACE_START_MESSAGE, remainingTimeString);
                if (_remainingTimeInSeconds <= 0)
                {
                    ProgressBarText.StringValue = LocalizedStrings.WORKSPACE_STARTING_SOON_MESSAGE;
                }
            }
            else
            {
                ProgressBarText.StringValue = LocalizedStrings.WORKSPACE_STARTING_SOON_MESSAGE + dotStates[dotIndex];
                dotIndex = (dotIndex + 1) % dotStates.Length;
            }
        }

        #region Properties
        /// <summary>
        /// Typed accessor for the loaded view; the cast throws if the view is of another class.
        /// </summary>
        public new BaseWorkspaceStatusView View
        {
            get
            {
                return (BaseWorkspaceStatusView)base.View;
            }
        }

        [Outlet]
        protected NSButton ActionButton { get; set; }

        [Outlet]
        protected NSButton ActionLink { get; set; }

        [Outlet]
        protected NSImageView LogoImageView { get; set; }

        [Outlet]
        protected NSButton BackToLoginLink { get; set; }

        [Outlet]
        protected NSImageView Background { get; set; }

        [Outlet]
        protected NSTextField Message { get; set; }

        [Outlet]
        protected NSTextField RegistrationCode { get; set; }

        [Outlet]
        protected CustomAnimationView AnimatableStatusIcon { get; set; }

        [Outlet]
        protected NSTextField Title { get; set; }

        [Outlet]
        protected NSTextField Username { get; set; }

        [Outlet]
        protected NSTextField ProgressBarText { get; set; }

        [Outlet]
        protected NSTextField ProgressBarUsername { get; set; }

        [Outlet]
        protected NSTextField ProgressBarRegistrationCode { get; set; }

        [Outlet]
        public CustomProgressBar ProgressBar { get; set; }


        #endregion Properties
        /// <summary>
        /// Removes every handler the Set methods may have attached, then disposes the outlet and
        /// sets it to null. The null checks make repeated calls harmless.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (ActionButton != null)
            {
                ActionButton.Activated -= ReconnectHandler;
                ActionButton.Activated -= CancelHandler;
                ActionButton.Dispose();
                ActionButton = null;
            }

            if (Background != null)
            {
                Background.Dispose();
                Background = null;
            }

            if (LogoImageView != null)
            {
                LogoImageView.Dispose();
                LogoImageView = null;
            }

            if (Message != null)
            {
                Message.Dispose();
                Message = null;
            }

            if (RegistrationCode != null)
            {
                RegistrationCode.Dispose();
                RegistrationCode = null;
            }

            if (AnimatableStatusIcon != null)
            {
                AnimatableStatusIcon.Dispose();
                AnimatableStatusIcon = null;
            }

            if (Title != null)
            {
                Title.Dispose();
                Title = null;
            }

            if (Username != null)
            {
                Username.Dispose();
                Username = null;
            }

            if (ActionLink != null)
            {
                ActionLink.Activated -= ChangeRegCodeHandler;
                ActionLink.Dispose();
                ActionLink = null;
            }

            if (BackToLoginLink != null)
            {
                BackToLoginLink.Activated -= BackToLoginHandler;
                BackToLoginLink.Dispose();
                BackToLoginLink = null;
            }

            if (ProgressBar != null)
            {
                ProgressBar.Dispose();
                ProgressBar = null;
            }
            if (ProgressBarText != null)
            {
                ProgressBarText.Dispose();
                ProgressBarText = null;
            }
            if (ProgressBarUsername != null)
            {
                ProgressBarUsername.Dispose();
                ProgressBarUsername = null;
            }
            if (ProgressBarRegistrationCode != null)
            {
                ProgressBarRegistrationCode.Dispose();
                ProgressBarRegistrationCode = null;
            }

        }
    }
}
