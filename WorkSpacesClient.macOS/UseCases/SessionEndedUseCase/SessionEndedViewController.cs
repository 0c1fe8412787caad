/*
 * Drives the screen shown after a session ends and routes its actions. The view controller styles
 * the view and wires the back-to-login link in ViewWillAppear, then asks its presenter to refresh
 * once the view is on screen. The presenter answers through SetData with a SessionEndedDto that
 * decides the title, icon, message, links and reconnect button. SessionEndedRouter turns the
 * presenter's navigation requests into screen changes, except reconnect, which starts
 * reauthentication instead.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.macOS.UseCases.SessionEndedUseCase
{
    [Register("SessionEndedViewController")]
    public class SessionEndedViewController : BaseWorkspaceStatusViewController<ISessionEndedPresenterInput>, ISessionEndedPresenterOutput
    {
        public new BaseWorkspaceStatusUseCase.BaseWorkspaceStatusView View => base.View;
        #region constructors

        public SessionEndedViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public SessionEndedViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public SessionEndedViewController()
        {
            Initialize();
        }

        void Initialize()
        {
        }

        #endregion

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // WantsLayer must be set first so that Layer exists when the background color is
            // assigned on the next line.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.ENABLED_VIEW_BACKGROUND_COLOR.CGColor;
            BackToLoginLink.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.BACK_TO_LOGIN_PAGE, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
            BackToLoginLink.Activated += BackToLoginHandler;
            SetChangeRegistrationLink();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            // UpdateUI waits until the view is on screen, so the presenter's reply through SetData
            // reaches outlets that are already loaded and styled; the null check lets the view
            // appear before a presenter is attached.
            Presenter?.UpdateUI();
        }

        /// <summary>
        /// Applies one presenter snapshot. The icon, message and links are each set in both
        /// directions, so a later call fully overrides an earlier one for them.
        /// </summary>
        public void SetData(SessionEndedDto dto)
        {
            SetUsername(dto.UserName);
            SetRegistrationCode(dto.CustomDescription);
            Title.StringValue = dto.Title;
            // True animates the spinner image; false stops on the static disconnect image.
            if (dto.ShouldShowSpinner)
            {
                AnimatableStatusIcon.StartSpinningAnimation(NSImage.ImageNamed("spinner"));
            }
            else
            {
                AnimatableStatusIcon.ResetToStaticImage(NSImage.ImageNamed("disconnect"));
            }
            // Only null hides the label; an empty string still shows it, just blank.
            if (dto.LocalizedMessage == null)
            {
                Message.Hidden = true;
            }
            else
            {
                Message.StringValue = dto.LocalizedMessage;
                Message.Hidden = false;
            }
            // One flag shows or hides the action link and the back-to-login link together.
            ActionLink.Hidden = !dto.ShouldShowLinks;
            BackToLoginLink.Hidden = !dto.ShouldShowLinks;
            // The flag is inverted: the reconnect button is configured only when
            // ShouldHideReconnectButton is false; otherwise the action button is hidden.
            if(!dto.ShouldHideReconnectButton)
            {
                SetReconnectButton();

            }
            else
            {
                ActionButton.Hidden = true;
            }
        }
    }

    /// <summary>
    /// Maps the presenter's navigation requests onto this platform's router service and
    /// authentication manager.
    /// </summary>
    public class SessionEndedRouter : ISessionEndedRouter
    {
        private readonly RouterService _routerService;
        private readonly Common.UseCases.Authenticate.IAuthenticateManager _authenticationManager;
        public SessionEndedRouter(RouterService routerService, Common.UseCases.Authenticate.IAuthenticateManager authenticationManager)
        {
            _routerService = routerService;
            _authenticationManager = authenticationManager;
        }

        public void NavigateToLogin()
        {
            // Back to login goes to the pre-session screen, naming its view controller together
            // with its presenter and the presenter's input and output interfaces.
            _routerService.NavigateTo<BeginPreSessionUseCase.BeginPreSessionViewController, Common.UseCases.BeginPreSessionUseCase.BeginPreSessionPresenter, Common.UseCases.BeginPreSessionUseCase.IBeginPreSessionPresenterInput, Common.UseCases.BeginPreSessionUseCase.IBeginPreSessionPresenterOutput>();
        }

        public void NavigateToReconnect()
        {
            // Reconnect does no direct navigation; it hands control to the authentication manager
            // to start reauthentication.
            _authenticationManager.BeginReauthenticate();
        }

        public void NavigateToRegistration()
        {
            _routerService.NavigateTo<RegistrationViewController, Common.UseCases.RegistrationUseCase.RegistrationPresenter, Common.UseCases.RegistrationUseCase.IRegistrationPresenterInput, Common.UseCases.RegistrationUseCase.IRegistrationPresenterOutput>();
        }
    }
}
