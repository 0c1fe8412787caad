/*
 * Controls the increase-volume-size dialog as the presenter's output, turning the sizes and states
 * the presenter supplies into localized labels. Current root and user sizes are buffered and
 * written in ViewDidAppear, while the new-size and maximum-size calls write the outlets at once.
 * Cancel closes the window, and the action bound to SaveButtonClicked asks the presenter to
 * perform the increase.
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
    [Register("IncreaseVolumeSizeViewController")]
    public partial class IncreaseVolumeSizeViewController : BaseViewController<IIncreaseVolumeSizePresenterInput>, IIncreaseVolumeSizePresenterOutput
    {
        /// <summary>
        /// Buffered so SetCurrentVolumeSizes can be called before the outlets are loaded; read in
        /// ViewDidAppear.
        /// </summary>
        private string _currentRootVolumeSizeInGib;
        private string _currentUserVolumeSizeInGib;

        public override string Title => LocalizedStrings.INCREASE_VOLUME_SIZE_DIALOG_TITLE;
        public IncreaseVolumeSizeView View => (IncreaseVolumeSizeView)base.View;

        public IncreaseVolumeSizeViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public IncreaseVolumeSizeViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public IncreaseVolumeSizeViewController() : base("IncreaseVolumeSizeView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            // Only fixed texts here; size-dependent labels are filled by ViewDidAppear and
            // SetNewVolumeSize.
            IncreaseButton.Title = LocalizedStrings.INCREASE_BUTTON;
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            CurrentDiskSizeLabel.StringValue = LocalizedStrings.CURRENT_DISK_SIZE;
            // Lets the user select and copy the message text.
            IncreaseDiskSizeMessage.Selectable = true;
           
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Each size goes into a localized template, one for the C drive and one for the D
            // drive; a null size formats as an empty string.
            RootVolumeSizeLabel.StringValue = string.Format(LocalizedStrings.SELF_SERVICE_CHANGE_VOLUME_C_DRIVE, _currentRootVolumeSizeInGib);
            UserVolumeSizeLabel.StringValue = string.Format(LocalizedStrings.SELF_SERVICE_CHANGE_VOLUME_D_DRIVE, _currentUserVolumeSizeInGib);

        }

        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
            View.WantsLayer = true;
            // Layer backing must be on before the background colour is set; reapplied on every
            // layout pass.
            View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            // Warning sheet with one OK button; the empty completion dismisses only the alert and
            // leaves the dialog open.
            var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Warning,
                MessageText = localizedMessage,
                Icon = NSImage.ImageNamed("error")
            };
            alert.AddButton(LocalizedStrings.OK_BUTTON);
            alert.BeginSheet(View.Window, () =>
            {
            });
        }

        public void CloseDialog()
        {
            View.Window.Close();
        }
        public void SetCurrentVolumeSizes(string currentRootVolumeSize,
            string currentUserVolumeSize)
        {
            _currentRootVolumeSizeInGib = currentRootVolumeSize;
            _currentUserVolumeSizeInGib = currentUserVolumeSize;
        }

        /// <summary>
        /// Writes outlets directly, so the view must be loaded; the template receives drive, old
        /// size and new size in that order.
        /// </summary>
        public void SetNewVolumeSize(string driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib)
        {
            IncreaseUserVolumeSizeLabel.StringValue = string.Format(LocalizedStrings.INCREASE_VOLUME_SIZE_TO_NEW_SIZE, driveToIncrease, oldVolumeSizeInGib, newVolumeSizeInGib);
            IncreaseDiskSizeMessage.AllowsEditingTextAttributes = true;
            IncreaseDiskSizeMessage.StringValue = LocalizedStrings.INCREASE_VOLUME_SIZE_MESSAGE;
        }

        /// <summary>
        /// Hides the target-size line, shows the maximum-size message and disables Increase,
        /// leaving Cancel as the remaining action.
        /// </summary>
        public void SetMaximumUserVolumeSizeUi()
        {
            IncreaseUserVolumeSizeLabel.Hidden = true;
            IncreaseDiskSizeMessage.StringValue = LocalizedStrings.INCREASE_FROM_MAXIMUM_VOLUME_SIZE_MESSAGE;
            IncreaseButton.Enabled = false;
        }

        [Export("CancelButtonClicked:")]
        void CancelButtonClicked(NSObject sender)
        {
            CloseDialog();
        }

        /// <summary>
        /// Bound by selector name from the nib; the call carries no arguments, so the presenter
        /// works from its own state.
        /// </summary>
        [Export("SaveButtonClicked:")]
        void SaveButtonClicked(NSObject sender)
        {
            Presenter.IncreaseVolumeSize();
        }

    }
}
