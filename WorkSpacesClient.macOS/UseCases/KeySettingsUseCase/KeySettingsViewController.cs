/*
 * Shows a dialog with three key-remapping checkboxes. The presenter calls ShowCurrentSettings,
 * which records each option's starting value and sets its checkbox. Each checkbox click checks
 * again whether any box differs from its starting value, and Save is enabled only then. Save
 * copies the shown settings, writes the three flags into the copy, marks it as not default, awaits
 * the presenter and closes the window. Cancel closes the window without saving.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.KeySettingsUseCase;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.KeySettingsUseCase;

[Register("KeySettingsViewController")]
public partial class KeySettingsViewController :
    BaseViewController<IKeySettingsPresenterInput>, IKeySettingsPresenterOutput
{
    /// <summary>
    /// Holds the last settings passed to ShowCurrentSettings; SaveAsync builds its result from
    /// these.
    /// </summary>
    private KeySettings _currentSettings;

    /// <summary>
    /// The starting values are captured in ShowCurrentSettings, and IsChanged compares them with
    /// the live checkbox states.
    /// </summary>
    private bool _initial_cmdToCtrlEnabeld;
    private bool _initial_ctrlClickEnabled;
    private bool _initial_optToAltEnabled;

    public override string Title => LocalizedStrings.KEY_SETTINGS_DIALOG_TITLE;

    private bool UpdatedCmdToCtrlEnabled => CmdToCtrlCheckBox.State == NSCellStateValue.On;

    private bool UpdatedCtrlClickEnabled => RightClickShortcutCheckBox.State == NSCellStateValue.On;

    private bool UpdatedOptToAltEnabled => OptionToAltCheckBox.State == NSCellStateValue.On;

    #region Constructors
    // The handle and initWithCoder constructors are required for items that need 
    // to be able to be created from a xib rather than from managed code
    public KeySettingsViewController(NativeHandle handle) : base(handle)
    {
        Initialize();
    }
    [Export("initWithCoder:")]
    public KeySettingsViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    public KeySettingsViewController() : base("KeySettingsView", NSBundle.MainBundle)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    #endregion

    public override void ViewDidLoad()
    {
        CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
        SaveButton.Title = LocalizedStrings.SAVE_BUTTON;

        CmdToCtrlCheckBox.Title = LocalizedStrings.COMMAND_TO_CONTROL_LABEL;
        RightClickShortcutCheckBox.Title = LocalizedStrings.CONTROL_CLICK_TO_RIGHT_CLICK_LABEL;
        OptionToAltCheckBox.Title = LocalizedStrings.OPTION_TO_ALT_LABEL;
    }

    /// <summary>
    /// For example, if the command box starts checked and the user unchecks it and checks it again,
    /// all three pairs match, so this is false and Save is disabled again.
    /// </summary>
    public bool IsChanged =>
        _initial_cmdToCtrlEnabeld != UpdatedCmdToCtrlEnabled ||
        _initial_ctrlClickEnabled != UpdatedCtrlClickEnabled ||
        _initial_optToAltEnabled != UpdatedOptToAltEnabled;

    private async void SaveAsync()
    {
        // Starts from DeepClone of the shown settings and then overwrites only the three flags
        // with the checkbox states.
        var settings = _currentSettings.DeepClone();
        settings.CmdToCtrlEnabled = UpdatedCmdToCtrlEnabled;
        settings.RightClickShortcutEnabled = UpdatedCtrlClickEnabled;
        settings.OptionToAltEnabled = UpdatedOptToAltEnabled;
        // Once saved as non-default, a later ShowCurrentSettings reads the command flag from the
        // settings instead of the older preference suite.
        settings.IsDefault = false;
        // ConfigureAwait(true) resumes on the captured UI context, so Close reaches the window
        // from that context.
        await Presenter.SaveSettings(settings).ConfigureAwait(true);

        Close();
    }

    public void ShowCurrentSettings(KeySettings getSettings)
    {
        _currentSettings = getSettings;
        // Default settings take the command-to-control value from the older preferences suite, not
        // from the settings object.
        if (getSettings?.IsDefault == true)
        {
            _initial_cmdToCtrlEnabeld = IsOldCmdToCtrlEnabled();
            CmdToCtrlCheckBox.State = IsOldCmdToCtrlEnabled() ? NSCellStateValue.On : NSCellStateValue.Off;
        }
        else
        {
            // A null command or right-click flag counts as enabled.
            _initial_cmdToCtrlEnabeld = getSettings?.CmdToCtrlEnabled ?? true;
            var isCmdToCtrlEnabled = _currentSettings.CmdToCtrlEnabled ?? true;
            CmdToCtrlCheckBox.State = isCmdToCtrlEnabled ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        _initial_ctrlClickEnabled = getSettings?.RightClickShortcutEnabled ?? true;
        var isCtrlClickEnabled = _currentSettings.RightClickShortcutEnabled ?? true;
        RightClickShortcutCheckBox.State = isCtrlClickEnabled ? NSCellStateValue.On : NSCellStateValue.Off;

        // Option-to-Alt has no fallback to true: it starts checked only when the settings say so.
        _initial_optToAltEnabled = getSettings?.OptionToAltEnabled == true;
        var isOptionToAltEnabled = _currentSettings.OptionToAltEnabled;
        OptionToAltCheckBox.State = isOptionToAltEnabled ? NSCellStateValue.On : NSCellStateValue.Off;

        // Right after loading, every box matches its starting value, so this leaves Save disabled.
        SetVisualState();
    }

    private void SetVisualState()
    {
        SaveButton.Enabled = IsChanged;
    }

    public void Close()
    {
        CloseWindow();
    }

    public void CloseWindow()
    {
        View.Window.Close();
    }

    public new KeySettingsView View => (KeySettingsView)base.View;

    /// <summary>
    /// Reads the command-to-control choice from the older preferences suite. A missing key gives
    /// true. A stored value gives true only when it is 1, so 0 or 2 give false.
    /// </summary>
    private bool IsOldCmdToCtrlEnabled()
    {
        var preferenceNames = "com.amazon.Amazon WorkSpaces Client";
        var key = "remap_cmd_to_ctrl";

        var defaults = new NSUserDefaults(preferenceNames, NSUserDefaultsType.SuiteName);
        if (defaults.ValueForKey(new NSString(key)) == null)
        {
            return true;
        }
        else
        {
            return defaults.IntForKey(key) == 1;
        }
    }

    #region Action
    [Action("Cancel:")]
    void Cancel(NSObject sender) => CloseWindow();

    [Action("Save:")]
    void Save(NSObject sender) => SaveAsync();

    /// <summary>
    /// Each checkbox handler only refreshes whether Save is enabled.
    /// </summary>
    [Action("CmdToCtrlClicked:")]
    private void CmdToCtrlClicked(NSObject sender)
    {
        SetVisualState();
    }

    [Action("CtrlClickClicked:")]
    private void CtrlClickClicked(NSObject sender)
    {
        SetVisualState();
    }

    [Action("OptionToAltClicked:")]
    private void OptionToAltClicked(NSObject sender)
    {
        SetVisualState();
    }
    #endregion
}
