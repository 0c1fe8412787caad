/*
 * Controls a 60-point-high banner that announces a completed app update and offers a release-notes
 * button and a close button. On load it styles the root view and re-lays out the labels and the
 * stack view. It also replaces the nib's two buttons with code-built HoverButtons and hides the
 * originals. Clicks are not acted on here: they raise OnClose, or OnReleaseNotesClicked with the
 * current URL, for the host to handle. Configure and ShowBanner overwrite the text and URL after
 * load, and SetKeyboardAccessible controls whether the styled buttons can take keyboard focus.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.Util
{
    [Register("UpdateNotificationBannerViewController")]
    public class UpdateNotificationBannerViewController : NSViewController
    {
        /// <summary>
        /// Created in ViewDidLoad only when the matching nib outlet is connected, and left null
        /// otherwise; the null checks later in the class depend on this.
        /// </summary>
        private HoverButton _styledReleaseButton;
        private HoverButton _styledCloseButton;

        [Outlet]
        public NSTextField TitleLabel { get; set; }

        [Outlet]
        public NSTextField SubtitleLabel { get; set; }

        [Outlet]
        public NSButton ReleaseNotesButton { get; set; }

        [Outlet]
        public NSButton CloseButton { get; set; }

        [Outlet]
        public NSStackView StackView { get; set; }

        /// <summary>
        /// Raised by the styled close button. The banner does not remove itself.
        /// </summary>
        public event Action OnClose;

        /// <summary>
        /// Carries the release-notes URL and is raised only when that URL is not null or
        /// whitespace.
        /// </summary>
        public event Action<string> OnReleaseNotesClicked;

        public NSButton StyledReleaseButton => _styledReleaseButton;
        public NSButton StyledCloseButton => _styledCloseButton;

        /// <summary>
        /// Default link target. A non-empty url in Configure or releaseNotesLink in ShowBanner
        /// replaces it.
        /// </summary>
        private string releaseNotesUrl = @"https://releases.example";

        public UpdateNotificationBannerViewController() : base("UpdateNotificationBanner", NSBundle.MainBundle) { }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Layer backing is turned on first so the background color, border color and border
            // width below have a layer to apply to.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.UPDATE_BANNER_BACKGROUND.CGColor;
            View.Layer.BorderColor = Style.UPDATE_BANNER_BORDER.CGColor;
            View.Layer.BorderWidth = 1f;

            if (TitleLabel != null)
            {
                TitleLabel.Font = NSFont.BoldSystemFontOfSize(Style.DEFAULT_FONT_SIZE);
                TitleLabel.StringValue = "You have successfully updated to version x";
                // Removing the nib's width constraint lets the label size to its text.
                RemoveWidthConstraint(TitleLabel);
            }

            if (SubtitleLabel != null)
            {
                SubtitleLabel.StringValue = "If you are interested in finding out what is new, see the release notes";
                RemoveWidthConstraint(SubtitleLabel);
                // With the width constraint gone, word wrapping lets a long subtitle break across
                // lines.
                SubtitleLabel.Cell.LineBreakMode = NSLineBreakMode.ByWordWrapping;
                SubtitleLabel.Cell.Wraps = true;
            }

            if (StackView != null)
            {
                RemoveWidthConstraint(StackView);

                // Deactivates the root view's constraints that pin the stack view's top, so they
                // cannot conflict with the centering constraint added below. Top constraints
                // stored on other views are not touched.
                View.Constraints.Where(c => c.FirstItem == StackView && c.FirstAttribute == NSLayoutAttribute.Top).ToList().ForEach(c => c.Active = false);

                StackView.Spacing = 2;
                StackView.TranslatesAutoresizingMaskIntoConstraints = false;
                // The stack view is centered vertically with a 5-point offset and starts 50 points
                // in from the leading edge.
                StackView.CenterYAnchor.ConstraintEqualTo(View.CenterYAnchor, 5).Active = true;
                StackView.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor, 50).Active = true;
            }

            if (ReleaseNotesButton != null)
            {
                // A HoverButton takes the nib button's place, and the original is hidden at the
                // end of this block.
                _styledReleaseButton = new HoverButton();
                _styledReleaseButton.Bordered = false;
                _styledReleaseButton.Layer.CornerRadius = 6;
                _styledReleaseButton.NormalBackgroundColor = Style.UPDATE_BANNER_BUTTON_NORMAL.CGColor;
                _styledReleaseButton.HoverBackgroundColor = Style.UPDATE_BANNER_BUTTON_HOVER.CGColor;
                // The layer starts in the normal background color.
                _styledReleaseButton.Layer.BackgroundColor = _styledReleaseButton.NormalBackgroundColor;
                _styledReleaseButton.ContentTintColor = NSColor.White;
                _styledReleaseButton.Font = NSFont.SystemFontOfSize(Style.DEFAULT_FONT_SIZE, NSFontWeight.Medium);
                _styledReleaseButton.TranslatesAutoresizingMaskIntoConstraints = false;
                _styledReleaseButton.Activated += HandleReleaseNotes;
                View.AddSubview(_styledReleaseButton);
                _styledReleaseButton.CenterYAnchor.ConstraintEqualTo(View.CenterYAnchor).Active = true;
                // The button is pinned 40 points in from the trailing edge, is 28 points high and
                // is at least 100 points wide.
                _styledReleaseButton.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor, -40).Active = true;
                _styledReleaseButton.HeightAnchor.ConstraintEqualTo(28).Active = true;
                _styledReleaseButton.WidthAnchor.ConstraintGreaterThanOrEqualTo(100).Active = true;
                ReleaseNotesButton.Hidden = true;
            }

            if (CloseButton != null)
            {
                // The close button is laid out against _styledReleaseButton, so it requires the
                // ReleaseNotesButton outlet to be connected as well.
                _styledCloseButton = new HoverButton();
                _styledCloseButton.Title = "✕";
                _styledCloseButton.Bordered = false;
                // A 12-point corner radius on a 24 by 24 button makes it a circle.
                _styledCloseButton.Layer.CornerRadius = 12;
                _styledCloseButton.NormalBackgroundColor = Style.UPDATE_BANNER_CLOSE_NORMAL.CGColor;
                _styledCloseButton.HoverBackgroundColor = Style.UPDATE_BANNER_CLOSE_HOVER.CGColor;
                _styledCloseButton.Layer.BackgroundColor = _styledCloseButton.NormalBackgroundColor;
                _styledCloseButton.ContentTintColor = Style.UPDATE_BANNER_CLOSE_TEXT;
                _styledCloseButton.Font = NSFont.SystemFontOfSize(12, NSFontWeight.Medium);
                _styledCloseButton.TranslatesAutoresizingMaskIntoConstraints = false;
                _styledCloseButton.Activated += HandleClose;
                View.AddSubview(_styledCloseButton);
                _styledCloseButton.CenterYAnchor.ConstraintEqualTo(_styledReleaseButton.CenterYAnchor).Active = true;
                // Worked layout: the release button's trailing edge is 40 points inside the
                // banner, so the close button starts at 40 - 8 = 32 points inside and, being 24
                // wide, ends 8 points from the banner's trailing edge.
                _styledCloseButton.LeadingAnchor.ConstraintEqualTo(_styledReleaseButton.TrailingAnchor, 8).Active = true;
                _styledCloseButton.HeightAnchor.ConstraintEqualTo(24).Active = true;
                _styledCloseButton.WidthAnchor.ConstraintEqualTo(24).Active = true;
                CloseButton.Hidden = true;
            }

            if (ReleaseNotesButton != null)
            {
                // The hidden nib button is also wired to HandleReleaseNotes, so both buttons raise
                // the same event.
                ReleaseNotesButton.Activated += HandleReleaseNotes;
            }

            // Fixes the banner height at 60 points. LayoutSubtreeIfNeeded then applies every
            // constraint set above in one pass.
            View.HeightAnchor.ConstraintEqualTo(60).Active = true;
            View.LayoutSubtreeIfNeeded();
        }

        /// <summary>
        /// Passing false makes both styled buttons refuse first responder, so keyboard focus skips
        /// them. Buttons that do not exist yet are ignored, so this only has an effect after
        /// ViewDidLoad.
        /// </summary>
        public void SetKeyboardAccessible(bool accessible)
        {
            if (_styledReleaseButton != null)
            {
                _styledReleaseButton.RefusesFirstResponder = !accessible;
            }

            if (_styledCloseButton != null)
            {
                _styledCloseButton.RefusesFirstResponder = !accessible;
            }
        }

        /// <summary>
        /// Removes only the first width constraint found in the view's own Constraints list.
        /// Constraints held by a superview, and any further width constraints, stay in place. A
        /// null view, or one with no width constraint, is left unchanged.
        /// </summary>
        private void RemoveWidthConstraint(NSView view)
        {
            if (view == null) return;
            NSLayoutConstraint widthConstraint = null;

            foreach (var constraint in view.Constraints)
            {
                if (constraint.FirstAttribute == NSLayoutAttribute.Width)
                {
                    widthConstraint = constraint;
                    break;
                }
            }

            if (widthConstraint != null)
            {
                view.RemoveConstraint(widthConstraint);
            }
        }

        private void HandleClose(object sender, EventArgs e)
        {
            OnClose?.Invoke();
        }

        private void HandleReleaseNotes(object sender, EventArgs e)
        {
            // This check uses IsNullOrWhiteSpace, while Configure and ShowBanner accept any
            // non-empty string. For example, a url of two spaces is stored, but a click then
            // raises nothing.
            if (!String.IsNullOrWhiteSpace(releaseNotesUrl))
            {
                OnReleaseNotesClicked?.Invoke(releaseNotesUrl);
            }
        }

        /// <summary>
        /// Each argument replaces its target only when it is non-empty; null or empty keeps the
        /// current text or URL. The view must already be loaded, because TitleLabel and
        /// SubtitleLabel are used without null checks.
        /// </summary>
        public void Configure(string title, string subtitle, string url)
        {
            if (!String.IsNullOrEmpty(title))
            {
                TitleLabel.StringValue = title;
            }
            if (!String.IsNullOrEmpty(subtitle))
            {
                SubtitleLabel.StringValue = subtitle;
            }
            if (!String.IsNullOrEmpty(url))
            {
                releaseNotesUrl = url;
            }
        }

        public void ShowBanner(string version, string releaseNotesLink)
        {
            if (!String.IsNullOrEmpty(version))
            {
                // The localized primary text is formatted with version as its single argument. An
                // empty version keeps whatever title ViewDidLoad or Configure set.
                TitleLabel.StringValue = String.Format(LocalizedStrings.VERSION_UPDATE_BANNER_PRIMARY, version);
            }

            // Unlike the title and the URL, the subtitle is replaced on every call.
            SubtitleLabel.StringValue = LocalizedStrings.VERSION_UPDATE_BANNER_SECONDARY;

            if (_styledReleaseButton != null)
            {
                _styledReleaseButton.Title = LocalizedStrings.RELEASE_NOTES;
            }

            // An empty link keeps the URL already stored, for example one set earlier by
            // Configure.
            if (!String.IsNullOrEmpty(releaseNotesLink))
            {
                releaseNotesUrl = releaseNotesLink;
            }
        }
    }
}
