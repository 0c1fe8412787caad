/*
 * Fills the about dialog from an AboutWorkspaceContentDto and wires up its buttons. SetData copies
 * each text into its label and into the matching accessibility label. It attaches click handlers
 * that open the download and terms links or close the window, and it lists the controls as the
 * view's accessibility children in reading order. ViewWillAppear hides the background image from
 * accessibility, and ReleaseDesignerOutlets disposes the nib-bound controls.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI;
using System;
using Color = WorkSpacesClient.macOS.UI.Constant.Style;

/*
    To quickly fix a storyboard name mismatch use "Show Identity Inspector" to see where
    this C# class is being used in the storyboard. The storyboard can then be opened and the class
    can then be selected for the scene and renamed in the identity inspector.
*/
namespace WorkSpacesClient.macOS.UseCases.AboutWorkspaceUseCase
{
    [Register("AboutWorkspaceViewController")]
    public class AboutWorkspaceViewController : BaseViewController<IAboutWorkspacePresenterInput>, IAboutWorkspacePresenterOutput
    {
        // Gets page title.
        public override string Title => LocalizedStrings.ABOUT_WORKSPACE_DIALOG_TITLE;

        /// <summary>
        /// Outlets are connected when the nib loads and are null before then. SetData uses them, so
        /// it must run after the view has loaded.
        /// </summary>
        [Outlet]
        private NSTextField AllRightsReserved { get; set; }

        [Outlet]
        private NSImageView BackgroundImageView { get; set; }

        [Outlet]
        private NSButton DownloadLatestClient { get; set; }

        [Outlet]
        private NSButton OKButton { get; set; }

        [Outlet]
        private NSTextField Owner { get; set; }

        [Outlet]
        private NSButton TermsAndConditions { get; set; }

        [Outlet]
        private NSTextField UpdatedDate { get; set; }

        [Outlet]
        private NSTextField UpdatedTag { get; set; }

        [Outlet]
        private NSTextField Version { get; set; }

        [Outlet]
        private NSTextField VersionNumber { get; set; }

        [Outlet]
        private NSImageView WorkSpacesLogoImageView { get; set; }

        public AboutWorkspaceViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AboutWorkspaceViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the view from the nib named AboutWorkspaceView in the main bundle.
        /// </summary>
        public AboutWorkspaceViewController() : base("AboutWorkspaceView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Initialize private fields int the View
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Hides the base View with a typed one; the cast throws if the nib's root view isn't an
        /// AboutWorkspaceView.
        /// </summary>
        new public AboutWorkspaceView View
        {
            get => (AboutWorkspaceView)base.View;
        }

        public void SetData(AboutWorkspaceContentDto content)
        {
            Version.StringValue = content.Version;
            VersionNumber.StringValue = content.VersionNumber;
            // Neither version label can be selected, so its text can't be highlighted or copied.
            VersionNumber.Selectable = false;
            Version.Selectable = false;

            // The accessibility labels copy the shown strings, so assistive tools read the same
            // text the user sees.
            Version.AccessibilityLabel = Version.StringValue;
            VersionNumber.AccessibilityLabel = VersionNumber.StringValue;

            Owner.StringValue = content.Owner;
            AllRightsReserved.StringValue = content.AllRights;
            Owner.AccessibilityLabel = Owner.StringValue;
            AllRightsReserved.AccessibilityLabel = AllRightsReserved.StringValue;

            // The lambda captures content, so the link is read at click time. Handlers are added
            // with +=, so each further SetData call adds one more handler per button.
            DownloadLatestClient.Activated += (sender, e) =>
            {
                // A malformed link throws here when the button is clicked, not while SetData runs.
                NSWorkspace.SharedWorkspace.OpenUrl(new Uri(content.DownLoadLink));
            };
            // Gives a link-coloured title at the default size. The link role and title let
            // assistive tools announce the button as a link with this text.
            DownloadLatestClient.AttributedTitle = UIHelper.GetAttributedTitle(content.DownLoadLinkTitle, Color.LINK_TEXT_COLOR, Color.DEFAULT_FONT_SIZE);
            DownloadLatestClient.AccessibilityRole = NSAccessibilityRoles.LinkRole;
            DownloadLatestClient.AccessibilityTitle = content.DownLoadLinkTitle;
            TermsAndConditions.Activated += (sender, e) =>
            {
                NSWorkspace.SharedWorkspace.OpenUrl(new Uri(content.TermsAndConditionLink));
            };
            TermsAndConditions.AttributedTitle = UIHelper.GetAttributedTitle(content.TermsAndConditionTitle, Color.LINK_TEXT_COLOR, Color.DEFAULT_FONT_SIZE);
            TermsAndConditions.AccessibilityRole = NSAccessibilityRoles.LinkRole;
            TermsAndConditions.AccessibilityTitle = content.TermsAndConditionTitle;
            OKButton.Activated += (sender, e) =>
            {
                // Closes whichever window hosts the view, which ends the dialog.
                View.Window.Close();
            };
            OKButton.Title = content.CloseButtonText;
            OKButton.Enabled = true;
            // Both the image view and its cell are marked as accessibility elements, so the logo
            // is announced as an image with the localized title.
            WorkSpacesLogoImageView.Cell.AccessibilityElement = true;
            WorkSpacesLogoImageView.AccessibilityElement = true;
            WorkSpacesLogoImageView.AccessibilityTitle = LocalizedStrings.AMAZON_WORKSPACES_MENU;
            WorkSpacesLogoImageView.AccessibilityRole = NSAccessibilityRoles.ImageRole;
            // This array sets the order in which assistive tools move through the dialog: logo,
            // version, download link, owner, rights, terms, then OK. BackgroundImageView is left
            // out.
            View.AccessibilityChildren = new NSObject[]
            {
                WorkSpacesLogoImageView,
                Version,
                VersionNumber,
                DownloadLatestClient,
                Owner,
                AllRightsReserved,
                TermsAndConditions,
                OKButton
            };
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // Runs on each appearance before the view shows, so assistive tools skip the
            // background image.
            BackgroundImageView.Cell.AccessibilityElement = false;
        }

        private void ReleaseDesignerOutlets()
        {
            // Each outlet is disposed only if it is set and is then nulled, so a second call finds
            // nothing to release.
            if (AllRightsReserved != null)
            {
                AllRightsReserved.Dispose();
                AllRightsReserved = null;
            }

            if (BackgroundImageView != null)
            {
                BackgroundImageView.Dispose();
                BackgroundImageView = null;
            }

            if (DownloadLatestClient != null)
            {
                DownloadLatestClient.Dispose();
                DownloadLatestClient = null;
            }

            if (OKButton != null)
            {
                OKButton.Dispose();
                OKButton = null;
            }

            if (Owner != null)
            {
                Owner.Dispose();
                Owner = null;
            }

            if (TermsAndConditions != null)
            {
                TermsAndConditions.Dispose();
                TermsAndConditions = null;
            }

            if (UpdatedDate != null)
            {
                UpdatedDate.Dispose();
                UpdatedDate = null;
            }

            if (UpdatedTag != null)
            {
                UpdatedTag.Dispose();
                UpdatedTag = null;
            }

            if (Version != null)
            {
                Version.Dispose();
                Version = null;
            }

            if (VersionNumber != null)
            {
                VersionNumber.Dispose();
                VersionNumber = null;
            }

            if (WorkSpacesLogoImageView != null)
            {
                WorkSpacesLogoImageView.Dispose();
                WorkSpacesLogoImageView = null;
            }
        }
    }
}
