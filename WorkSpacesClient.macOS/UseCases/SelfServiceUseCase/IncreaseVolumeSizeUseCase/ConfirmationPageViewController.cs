/*
 * Shows the summary page after a volume-size increase request. The caller passes the drive and the
 * old and new sizes through SetData, and ViewWillAppear formats them into the first line. The
 * remaining lines, the bullet items and the button title come from localized strings. SetData has
 * to run before the view appears, because the three values it stores are read only in
 * ViewWillAppear. The Close button closes the window that hosts the page.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    [Register("ConfirmationPageViewController")]
    public class ConfirmationPageViewController : BaseViewController<IConfirmationPagePresenterInput>,
        IConfirmationPagePresenterOutput
    {
        /// <summary>
        /// Set by SetData and read only when ViewWillAppear builds Line1.
        /// </summary>
        private IncreaseVolumeSizePresenter.DriveToIncrease _driveToIncrease;
        private string _oldVolumeSizeInGib;
        private string _newVolumeSizeInGib;

        public override string Title => LocalizedStrings.INCREASE_VOLUME_SIZE_DIALOG_TITLE;

        public ConfirmationPageViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ConfirmationPageViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the view from the nib named ConfirmationPageView in the main bundle.
        /// </summary>
        public ConfirmationPageViewController()
            : base("ConfirmationPageView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // The view needs a backing layer before a background color can be set, and the color
            // is applied again each time the view appears.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;

            // The format receives the drive's ToString text, then the old size, then the new size,
            // as placeholders 0, 1 and 2. A translated format that reorders the placeholders still
            // gets the same values.
            Line1.StringValue = string.Format(
                LocalizedStrings.INCREASING_VOLUME_SIZE_STRING_FORMAT,
                _driveToIncrease.ToString(),
                _oldVolumeSizeInGib,
                _newVolumeSizeInGib
                );

            Line2.StringValue = LocalizedStrings.PROCESS_TAKE_AN_HOUR;
            Line3.StringValue = LocalizedStrings.INCREASE_VOLUME_SIZE_CONTINUE_OPERATION_MESSAGE;
            // Line4 through Line8 are bullet items. The bullet and its surrounding spaces are
            // added here in code, not taken from the localized text.
            Line4.StringValue = " • " + LocalizedStrings.CHANGING_YOUR_COMPUTE_TYPE;
            Line5.StringValue = " • " + LocalizedStrings.REBUILDING_YOUR_WORKSPACE;
            Line6.StringValue = " • " + LocalizedStrings.RESTARTING_YOUR_WORKSPACE;
            Line7.StringValue = " • " + LocalizedStrings.INCREASING_YOUR_DISK_SIZE;
            Line8.StringValue = " • " + LocalizedStrings.SWITCHING_YOUR_RUNNING_MODE;
            CloseButton.Title = LocalizedStrings.CLOSE_BUTTON;
        }

        /// <summary>
        /// Hides the base View behind a typed cast, which throws if the nib's root view is not a
        /// ConfirmationPageView.
        /// </summary>
        public new ConfirmationPageView View => (ConfirmationPageView)base.View;

        /// <summary>
        /// Only stores the values and does not refresh the labels, so values set after the view has
        /// appeared show up the next time it appears.
        /// </summary>
        public void SetData(IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib)
        {
            _driveToIncrease = driveToIncrease;
            _oldVolumeSizeInGib = oldVolumeSizeInGib;
            _newVolumeSizeInGib = newVolumeSizeInGib;
        }

        [Outlet] private NSButton CloseButton { get; set; }
        [Outlet] private NSTextField Line1 { get; set; }
        [Outlet] private NSTextField Line2 { get; set; }
        [Outlet] private NSTextField Line3 { get; set; }
        [Outlet] private NSTextField Line4 { get; set; }
        [Outlet] private NSTextField Line5 { get; set; }
        [Outlet] private NSTextField Line6 { get; set; }
        [Outlet] private NSTextField Line7 { get; set; }
        [Outlet] private NSTextField Line8 { get; set; }

        /// <summary>
        /// Closes the whole hosting window, not just this page's view.
        /// </summary>
        [Action("CloseDialog:")]
        private void CloseDialog(NSButton sender)
        {
            View.Window.Close();
        }

        /// <summary>
        /// Disposes the native wrapper of each connected outlet and clears its reference, skipping
        /// outlets that are null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (Line1 != null)
            {
                Line1.Dispose();
                Line1 = null;
            }

            if (Line2 != null)
            {
                Line2.Dispose();
                Line2 = null;
            }

            if (Line3 != null)
            {
                Line3.Dispose();
                Line3 = null;
            }

            if (Line4 != null)
            {
                Line4.Dispose();
                Line4 = null;
            }

            if (Line5 != null)
            {
                Line5.Dispose();
                Line5 = null;
            }

            if (Line6 != null)
            {
                Line6.Dispose();
                Line6 = null;
            }

            if (Line7 != null)
            {
                Line7.Dispose();
                Line7 = null;
            }

            if (Line8 != null)
            {
                Line8.Dispose();
                Line8 = null;
            }

            if (CloseButton != null)
            {
                CloseButton.Dispose();
                CloseButton = null;
            }
        }
    }
}
