/*
 * Drives the dialog where the user turns automatic log upload on or off. The presenter passes in
 * the current setting, the help link and the device id through SetAutoLogUploadProperties, which
 * fills the outlets and records the starting value. From then on, Save is enabled only while the
 * checkbox differs from that value. Save reads the checkbox, makes it the new baseline, hands it
 * to the presenter and closes the window, while Cancel just closes it. SetAutoLogUploadProperties
 * writes to outlets directly, so the view must be loaded before it runs.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase;
using WorkSpacesClient.Common.Services;
using WorkSpacesClient.Common;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.AutoLogUploadUseCase
{
    [Register("AutoLogUploadViewController")]
    public class AutoLogUploadViewController : BaseViewController<IAutoLogUploadPresenterInput>, IAutoLogUploadPresenterOutput
    {
        #region Properties
        public override string Title => LocalizedStrings.AUTO_LOG_UPLOAD_DIALOG_TITLE;

        [Outlet]
        private NSTextField AutoLogUploadDescription { get; set; }

        [Outlet]
        private NSButton AutoLogUploadHelpUrl { get; set; }

        [Outlet]
        NSButton CancelButton { get; set; }

        [Outlet]
        private NSTextField DeviceId { get; set; }

        [Outlet]
        private NSButton SaveAutoLogUploadPreferenceCheckBox { get; set; }

        [Outlet]
        NSButton SaveButton { get; set; }
        #endregion Properties

        #region Fields
        /// <summary>
        /// Baseline that the checkbox is compared with to detect an unsaved change.
        /// SetAutoLogUploadProperties sets it, and Save moves it to the saved value.
        /// </summary>
        private bool _isAutoLogUploadEnabledInitial;
        /// <summary>
        /// Last confirmed value; Save passes it to the presenter.
        /// </summary>
        private bool _isAutoLogUploadEnabled;
        private string? _autoLogUploadHelpUrl;
        private string? _deviceId;
        #endregion Fields

        #region Constructor
        public AutoLogUploadViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AutoLogUploadViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public AutoLogUploadViewController() : base("AutoLogUploadView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion Constructor

        #region View Lifecycle
        /// <summary>
        /// Each time the dialog appears, the checkbox goes back to the baseline and Save is
        /// disabled, so a toggle left unsaved when the dialog was cancelled does not reappear.
        /// </summary>
        public override void ViewDidAppear()
        {
            SaveButton.Enabled = false;
            SaveAutoLogUploadPreferenceCheckBox.State = _isAutoLogUploadEnabledInitial ? NSCellStateValue.On : NSCellStateValue.Off;
            base.ViewDidAppear();
        }

        /// <summary>
        /// Only static titles, colors and accessibility are set here; SetAutoLogUploadProperties
        /// fills the data-dependent fields. Save starts disabled because nothing has changed yet.
        /// </summary>
        public override void ViewDidLoad()
        {
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            SaveButton.Title = LocalizedStrings.SAVE_BUTTON;
            SaveButton.Enabled = false;

            SaveAutoLogUploadPreferenceCheckBox.Title = LocalizedStrings.ENABLE_AUTO_LOG_UPLOAD;

            AutoLogUploadDescription.Selectable = false;
            AutoLogUploadDescription.Editable = false;
            AutoLogUploadDescription.StringValue = LocalizedStrings.AUTO_LOG_UPLOAD_NOTICE;
            AutoLogUploadDescription.TextColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;

            AutoLogUploadHelpUrl.ContentTintColor = Style.LINK_TEXT_COLOR_DARK_BG;
            AutoLogUploadHelpUrl.Title = LocalizedStrings.AUTO_LOG_UPLOAD_LINK_TEXT;
            // The link role makes assistive technology announce this button as a link rather than
            // a push button.
            AutoLogUploadHelpUrl.AccessibilityRole = NSAccessibilityRoles.LinkRole;


        }

        #endregion View Lifecycle

        #region Public API
        public void SetAutoLogUploadProperties(bool isAutoLogUploadEnabled, string? logUploadHelpUrl, string? deviceId)
        {
            _isAutoLogUploadEnabledInitial = isAutoLogUploadEnabled;
            _isAutoLogUploadEnabled = _isAutoLogUploadEnabledInitial;
            _autoLogUploadHelpUrl = logUploadHelpUrl;
            _deviceId = deviceId;

            // Selectable but not editable, so the user can copy the device id but cannot change
            // it.
            DeviceId.Selectable = true;
            DeviceId.Editable = false;
            DeviceId.StringValue = _deviceId;

            SaveAutoLogUploadPreferenceCheckBox.State = _isAutoLogUploadEnabledInitial ? NSCellStateValue.On : NSCellStateValue.Off;

            // The baseline and the checkbox were just set to the same value, so this leaves Save
            // disabled.
            SetVisualState();
        }
        /// <summary>
        /// True when the checkbox differs from the baseline. For example, a baseline of false with
        /// the box ticked gives true, and unticking the box again gives false.
        /// </summary>
        public bool IsChanged { get => _isAutoLogUploadEnabledInitial != IsLogUploadEnabledFromUI(); }
        #endregion Public API

        #region Private API
        bool IsLogUploadEnabledFromUI()
        {
            return SaveAutoLogUploadPreferenceCheckBox.State == NSCellStateValue.On;
        }
        void SetVisualState()
        {
            SaveButton.Enabled = IsChanged;
        }
        [Action("Cancel:")]
        private void Cancel(NSObject sender)
        {
            CloseWindow();
        }
        [Action("LearnMoreButtonClicked:")]
        private void LearnMoreButtonClicked(NSObject sender)
        {
            // Opens the help address given to SetAutoLogUploadProperties in its default handler
            // through the shared workspace.
            NSWorkspace.SharedWorkspace.OpenUrl(new Uri(_autoLogUploadHelpUrl));
        }
        [Action("Save:")]
        private void Save(NSObject sender)
        {
            // The baseline is updated before closing, so IsChanged reports false for the state
            // just saved.
            _isAutoLogUploadEnabled = IsLogUploadEnabledFromUI();
            _isAutoLogUploadEnabledInitial = _isAutoLogUploadEnabled;
            Presenter.SetAutoLogUpload(_isAutoLogUploadEnabled);
            CloseWindow();
        }
        [Action("SaveAutoLogUploadPreferenceCheckBoxClicked:")]
        private void SaveAutoLogUploadPreferenceCheckBoxClicked(NSObject sender)
        {
            // Re-evaluates IsChanged on every click, so Save follows whether the box is back at
            // its starting value.
            SetVisualState();
        }
        public void CloseWindow()
        {
            // Closes the window that hosts this controller's view.
            View.Window.Close();
        }
        public new AutoLogUploadView View
        {
            get
            {
                return (AutoLogUploadView)base.View;
            }
        }

        /// <summary>
        /// Disposes each connected outlet and sets it to null; the null checks let this run again
        /// without disposing anything twice.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (CancelButton != null)
            {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (SaveButton != null)
            {
                SaveButton.Dispose();
                SaveButton = null;
            }

            if (AutoLogUploadDescription != null)
            {
                AutoLogUploadDescription.Dispose();
                AutoLogUploadDescription = null;
            }

            if (AutoLogUploadHelpUrl != null)
            {
                AutoLogUploadHelpUrl.Dispose();
                AutoLogUploadHelpUrl = null;
            }

            if (DeviceId != null)
            {
                DeviceId.Dispose();
                DeviceId = null;
            }

            if (SaveAutoLogUploadPreferenceCheckBox != null)
            {
                SaveAutoLogUploadPreferenceCheckBox.Dispose();
                SaveAutoLogUploadPreferenceCheckBox = null;
            }

        }
        #endregion Private API
    }
}
