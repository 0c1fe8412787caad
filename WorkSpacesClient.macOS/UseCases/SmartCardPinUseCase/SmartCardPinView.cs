/*
 * Presents the smart card PIN entry dialog and hands the typed PIN back through a
 * TaskCompletionSource. SmartCardPinView is the registered dialog view. SmartCardPinViewController
 * styles it and fills in localized text on load, and shows the logo and IT support contacts from
 * whichever branding source it receives. On Submit it completes the pending promise and also
 * passes the PIN to the presenter. Leaving the view without submitting cancels a pending promise,
 * and disposal releases every outlet. The promise has to be set through SetPinPromise before the
 * user submits.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Utils;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using System;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using System.IO;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using System.Security;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Metrics;
using System.Threading.Tasks;

namespace WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase
{
    /// <summary>
    /// Registered so the nib can create this view by class name; all behavior comes from
    /// BaseDialogView, and Initialize adds nothing.
    /// </summary>
    [Register("SmartCardPinView")]
    public class SmartCardPinView : BaseDialogView
    {
        public SmartCardPinView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public SmartCardPinView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    [Register("SmartCardPinViewController")]
    public class SmartCardPinViewController : BaseViewController<ISmartCardPinPresenterInput>, ISmartCardPinPresenterOutput
    {
        #region constructors

        public SmartCardPinViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public SmartCardPinViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public SmartCardPinViewController() : base("SmartCardPinView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion
        
        /// <summary>
        /// The caller's pending PIN request: Submit completes it and then clears the field, and if
        /// the view disappears while the field is still set, the request is canceled.
        /// </summary>
        private TaskCompletionSource<SecureString> _pinPromise;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // WantsLayer must come first so that Layer exists for the background color.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.WARPDRIVE_BACKGROUND.CGColor;            
            // Outlets are connected by the time ViewDidLoad runs, so the localized strings can be
            // written into them here.
            SetLocalizedStrings();
            Log.Debug("SmartCard PIN page ViewDidLoad finished");
        }
        
        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
            // Submit clears the field, so this cancels only a request the user never answered,
            // never one that already has a result, which would throw.
            if (_pinPromise != null)
            {
                _pinPromise?.SetCanceled();
            }
        }

        public void SetPinPromise(TaskCompletionSource<SecureString> pinPromise)
        {
            _pinPromise = pinPromise;
        }

        public new SmartCardPinView View => (SmartCardPinView)base.View;

        /// <summary>
        /// Uses one branding source. A non-null ClientBrandingDto wins and assetDto is then ignored
        /// entirely; otherwise assetDto is used; with neither, only the default WSLogo is shown.
        /// Support controls are only ever unhidden here, never hidden, so any control that is not
        /// unhidden keeps whatever state it already had.
        /// </summary>
        public void SetCobrandingAssets(PlatformWsAssetsDto assetDto, ClientBrandingDto dto, string legalTextViewer)
        {
            if (dto != null)
            {
                // Client branding without a macOS entry falls back to the default logo and shows
                // no support contacts.
                if (dto.DeviceTypeOsx != null)
                {
                    // The client-branding metric is emitted whenever a macOS entry exists, whether
                    // or not it carries a logo or any contacts.
                    Metric.Emit(Operation.SetCobrandingAssets, MetricName.EntPreLoginClientBrandingRunning);
                    if (dto.DeviceTypeOsx.LogoUrl != null)
                    {
                        var url = new NSUrl(dto.DeviceTypeOsx.LogoUrl);
                        LogoImageView.Image = new NSImage(url);
                        url.Dispose();
                    }
                    else
                    {
                        LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                    }

                    // The help heading appears if either contact exists; for example, a support
                    // email alone shows the heading and the email button but no web link.
                    if (!string.IsNullOrEmpty(dto.DeviceTypeOsx.SupportLink) || !string.IsNullOrEmpty(dto.DeviceTypeOsx.SupportEmail))
                    {
                        NeedHelpLabel.Hidden = false;
                    }                    

                    if (!string.IsNullOrEmpty(dto.DeviceTypeOsx.SupportLink))
                    {
                        WebLinkButton.Title = dto.DeviceTypeOsx.SupportLink;
                        WebLinkButton.Hidden = false;
                        LinkIcon.Hidden = false;
                        WebLinkButton.AttributedTitle = UIHelper.GetAttributedTitle(dto.DeviceTypeOsx.SupportLink, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
                        // The handler captures dto and reads SupportLink when clicked; the link
                        // must be an absolute URI, since new Uri rejects relative strings.
                        WebLinkButton.Activated += (sender, e) =>
                        {
                            NSWorkspace.SharedWorkspace.OpenUrl(new Uri(dto.DeviceTypeOsx.SupportLink));
                        };
                    }
                    if (!string.IsNullOrEmpty(dto.DeviceTypeOsx.SupportEmail))
                    {
                        EmailButton.Title = dto.DeviceTypeOsx.SupportEmail;
                        EmailIcon.Hidden = false;
                        EmailButton.Hidden = false;
                        EmailButton.AttributedTitle = UIHelper.GetAttributedTitle(dto.DeviceTypeOsx.SupportEmail, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
                        EmailButton.Activated += (sender, e) =>
                        {
                            // The mailto: prefix makes the workspace open a mail message addressed
                            // to the support email.
                            NSWorkspace.SharedWorkspace.OpenUrl(new Uri("mailto:" + dto.DeviceTypeOsx.SupportEmail));
                        };
                    }
                }
                else
                {
                    LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                }
            }
            else if (assetDto != null)
            {
                // Tracks whether the branded logo was actually used; the cobranded metric is
                // emitted only then.
                var assetsPresent = true;
                // The branded logo needs both the IsCoBranded flag and the file on disk. For
                // example, IsCoBranded true with a missing file gives the default logo and no
                // metric, while support contacts are still shown.
                if (assetDto.IsCoBranded && File.Exists(assetDto.WorkSpaceBrandedUrlFullPath))
                {
                    LogoImageView.Image = new NSImage(assetDto.WorkSpaceBrandedUrlFullPath);
                }
                else
                {
                    LogoImageView.Image = NSImage.ImageNamed("WSLogo");
                    assetsPresent = false;
                }

                // Unlike the client-branding branch, a phone number alone is also enough to show
                // the help heading.
                if(!string.IsNullOrEmpty(assetDto.ItSupportUrl) || !string.IsNullOrEmpty(assetDto.ItSupportEmailAddress) || !string.IsNullOrEmpty(assetDto.ItSupportPhoneNumber))
                {
                    NeedHelpLabel.Hidden = false;
                }

                if (!string.IsNullOrEmpty(assetDto.ItSupportUrl))
                {
                    WebLinkButton.Title = assetDto.ItSupportUrl;
                    WebLinkButton.Hidden = false;
                    LinkIcon.Hidden = false;
                    WebLinkButton.AttributedTitle = UIHelper.GetAttributedTitle(assetDto.ItSupportUrl, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
                    // As in the branch above, the handler reads the URL from the captured DTO at
                    // click time.
                    WebLinkButton.Activated += (sender, e) =>
                    {
                        NSWorkspace.SharedWorkspace.OpenUrl(new Uri(assetDto.ItSupportUrl));
                    };
                }

                if (!string.IsNullOrEmpty(assetDto.ItSupportEmailAddress))
                {
                    EmailButton.Title = assetDto.ItSupportEmailAddress;
                    EmailIcon.Hidden = false;
                    EmailButton.Hidden = false;
                    EmailButton.AttributedTitle = UIHelper.GetAttributedTitle(assetDto.ItSupportEmailAddress, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
                    EmailButton.Activated += (sender, e) =>
                    {
                        NSWorkspace.SharedWorkspace.OpenUrl(new Uri("mailto:" + assetDto.ItSupportEmailAddress));
                    };
                }

                // The phone number is shown as plain text with its icon and has no click action.
                if (!string.IsNullOrEmpty(assetDto.ItSupportPhoneNumber))
                {
                    PhoneNumberLabel.StringValue = assetDto.ItSupportPhoneNumber;
                    PhoneIcon.Hidden = false;
                    PhoneNumberLabel.Hidden = false;
                }

                if (assetsPresent)
                {
                    Metric.Emit(Operation.SetCobrandingAssets, MetricName.EntPreLoginCobrandedRunning, 1);
                }                
            }
            else
            {
                // No branding from either source: only the default logo is set, and all support
                // controls are left as they were.
                LogoImageView.Image = NSImage.ImageNamed("WSLogo");
            }

        }

        #region IBO
        /// <summary>
        /// Called from ViewDidLoad; it only assigns text, so every outlet it touches must already
        /// be connected.
        /// </summary>
        private void SetLocalizedStrings()
        {
            ChangeRegistrationCodeButton.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.CHANGE_REGISTRATION_CODE, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
            SmartCardPinTitle.StringValue = LocalizedStrings.TITLE_PRE_SESSION_HEALTHY;
            SmartCardPinInputLabel.StringValue = LocalizedStrings.SMARTCARD_PIN_PAGE_ENTER_PIN_MSG;
            SmartCardPinDescription.StringValue = LocalizedStrings.SMARTCARD_PIN_PAGE_LOG_IN_MSG;
            SmartCardPinSubmitButton.Title = LocalizedStrings.SMARTCARD_PIN_PAGE_SUBMIT;
            PinOutlet.PlaceholderString = LocalizedStrings.SMART_CARD_PIN_HINT_TEXT;
            NeedHelpLabel.StringValue = LocalizedStrings.SMARTCARD_PIN_PAGE_HELP_TITLE;
        }

        /// <summary>
        /// Leaves the PIN flow for registration through the presenter; nothing happens if no
        /// presenter is attached.
        /// </summary>
        [Action("ChangeRegistrationCodeClicked:")]
        void ChangeRegistrationCodeClicked(NSButton sender)
        {
            Presenter?.NavigateToRegisterUseCase();
        }

        [Action("SubmitButtonClicked:")]
        void SubmitButtonClicked(NSButton sender)
        {
            // The PIN goes out twice, each time as its own SecureString: the awaiting caller's
            // promise gets one, then the presenter gets another. Clearing the promise in between
            // keeps ViewWillDisappear from canceling a request that has been answered.
            _pinPromise?.SetResult(PinOutlet.StringValue.ToSecureString());
            _pinPromise = null;
            Presenter.EnteredPin(PinOutlet.StringValue.ToSecureString());
        }

        /// <summary>
        /// Releases this controller's outlets first, then lets the base class finish disposal.
        /// </summary>
        public override void OnDispose()
        {
            ReleaseDesignerOutlets();
            base.OnDispose();
        }

        [Outlet]
        NSButton ChangeRegistrationCodeButton { get; set; }

        [Outlet]
        NSButton EmailButton { get; set; }

        [Outlet]
        NSImageView EmailIcon { get; set; }

        [Outlet]
        NSImageView LinkIcon { get; set; }

        [Outlet]
        NSImageView LogoImageView { get; set; }

        [Outlet]
        NSTextField NeedHelpLabel { get; set; }

        [Outlet]
        NSImageView PhoneIcon { get; set; }

        [Outlet]
        NSTextField PhoneNumberLabel { get; set; }

        [Outlet]
        NSSecureTextField PinOutlet { get; set; }

        [Outlet]
        NSTextField SmartCardPinDescription { get; set; }

        [Outlet]
        NSTextField SmartCardPinInputLabel { get; set; }

        [Outlet]
        NSButton SmartCardPinSubmitButton { get; set; }

        [Outlet]
        NSTextField SmartCardPinTitle { get; set; }

        [Outlet]
        NSButton WebLinkButton { get; set; }

        /// <summary>
        /// Each outlet is disposed only if it is connected and is then set to null, so a second
        /// call finds nothing left to release.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            ChangeRegistrationCodeButton?.Dispose();
            ChangeRegistrationCodeButton = null;
            LogoImageView?.Dispose();
            LogoImageView = null;
            PinOutlet?.Dispose();
            PinOutlet = null;
            SmartCardPinDescription?.Dispose();
            SmartCardPinDescription = null;
            SmartCardPinInputLabel?.Dispose();
            SmartCardPinInputLabel = null;
            SmartCardPinSubmitButton?.Dispose();
            SmartCardPinSubmitButton = null;
            SmartCardPinTitle?.Dispose();
            SmartCardPinTitle = null;
            NeedHelpLabel?.Dispose();
            NeedHelpLabel = null;
            PhoneNumberLabel?.Dispose();
            PhoneNumberLabel = null;
            EmailIcon?.Dispose();
            EmailIcon = null;
            PhoneIcon?.Dispose();
            PhoneIcon = null;
            LinkIcon?.Dispose();
            LinkIcon = null;
            EmailButton?.Dispose();
            EmailButton = null;
            WebLinkButton?.Dispose();
            WebLinkButton = null;
        }
        #endregion
    }
}
