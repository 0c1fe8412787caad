/*
 * Drives the streaming settings dialog and its high-DPI mode checkbox. The presenter pushes data
 * in through two methods: ShowCurrentSettings stores the settings and sets the checkbox, and
 * SetHelpUrl fills in the description and wires up the learn-more link. Save builds new settings
 * from the stored ones, applies the checkbox state, awaits the presenter's save and then closes
 * the window; Cancel closes without saving. ShowCurrentSettings must run before Save, because the
 * new settings are built from the stored ones.
 */
using System;
using Foundation;
using AppKit;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.macOS.UI.Constant;

// ReSharper disable InconsistentNaming

namespace WorkSpacesClient.macOS.UseCases.StreamingSettingsUseCase
{
    [Register("StreamingSettingsViewController")]
    public partial class StreamingSettingsViewController
        : BaseViewController<IStreamingSettingsPresenterInput>, IStreamingSettingsPresenterOutput
    {
        #region Computed Properties
        public override string Title
        {
            get => LocalizedStrings.STREAMING_SETTINGS_DIALOG_TITLE;
        }

        /// <summary>
        /// Hides the base View with a typed cast, which throws InvalidCastException if the loaded
        /// root view is not a StreamingSettingsView.
        /// </summary>
        public StreamingSettingsView View => (StreamingSettingsView) base.View;

        #endregion

        #region Constructors

        public StreamingSettingsViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public StreamingSettingsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the StreamingSettingsView nib from the main bundle.
        /// </summary>
        public StreamingSettingsViewController() : base("StreamingSettingsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion

        #region Implementation of IPresenterOutputBase
        /// <summary>
        /// The button and checkbox captions are localized here rather than in the nib.
        /// </summary>
        public override void ViewDidLoad()
        {
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            SaveButton.Title = LocalizedStrings.SAVE_BUTTON;
            HighDpiCheckBox.Title = LocalizedStrings.HIGH_DPI_MODE_LABEL;
        }
        #endregion

        #region Implementation of IStreamingSettingsPresenterOutput
        private async void SaveAsync()
        {
            // The new settings start from a DeepClone of the stored settings, and only
            // IsHighDpiMode is then overwritten from the checkbox.
            var newSettings = _currentSettings.DeepClone();
            newSettings.IsHighDpiMode = HighDpiCheckBox.State == NSCellStateValue.On;
            // ConfigureAwait(true) resumes on the captured UI context, so Close touches the window
            // on the main thread once the save has finished.
            await Presenter.SaveSettings(newSettings).ConfigureAwait(true);
            Close();
        }

        //Action
        partial void Cancel(NSObject sender)
        {
            CloseWindow();
        }

        partial void Save(NSObject sender)
        {
            // The action returns at once, and the window closes only after the awaited save
            // completes.
            SaveAsync();
        }

        #endregion

        #region Public Methods
        public void ShowCurrentSettings(StreamingSettings getSettings)
        {
            _currentSettings = getSettings;
            // On means high-DPI mode is enabled. When saving, any other checkbox state, including
            // mixed, is read back as off.
            HighDpiCheckBox.State = _currentSettings.IsHighDpiMode ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        public void Close()
        {
            CloseWindow();
        }
        #endregion

        #region Private Properties

        StreamingSettings _currentSettings;
        #endregion

        #region Implementation of IStreamingSettingsPresenterOutput
        /// <summary>
        /// Besides wiring the link, this sets the description text. Clicking the link opens helpUrl
        /// through NSWorkspace. helpUrl must parse as an absolute URI, and it is parsed only when
        /// the link is clicked.
        /// </summary>
        public void SetHelpUrl(string helpUrl)
        {
            HighDpiDescription.StringValue = LocalizedStrings.HIGH_DPI_MODE_DESCRIPTION;
            HighDpiDescription.Editable = false;
            LearnMoreLink.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.AUTO_LOG_UPLOAD_LINK_TEXT, WorkSpacesClient.macOS.UI.Constant.Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);

            LearnMoreLink.Activated += (sender, e) =>
            {
                NSWorkspace.SharedWorkspace.OpenUrl(new Uri(helpUrl));
            };

            // Marks the link button as a link for accessibility and gives it the same accessible
            // name as its visible text.
            LearnMoreLink.AccessibilityRole = NSAccessibilityRoles.LinkRole;
            LearnMoreLink.AccessibilityTitle = LocalizedStrings.AUTO_LOG_UPLOAD_LINK_TEXT;
        }
        #endregion

        public void CloseWindow()
        {
            // Both Close and the Cancel action end here. The view must already be in a window.
            View.Window.Close();
        }
    }
}
