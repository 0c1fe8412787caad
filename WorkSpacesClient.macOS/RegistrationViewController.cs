/*
 * Drives the registration screen: it fills a combo box with saved registration codes, localizes
 * the prompt and button texts, picks a logo, and hands the chosen code to the presenter. The class
 * is the combo box's own data source, so _cachedRegistrationCodes is shared state: the combo items
 * are indexed straight into it. SetRegistrationList replaces that list, then on the main thread
 * refreshes the texts and reloads the combo. The button reads Continue when the first saved entry
 * is selected unchanged, and Register otherwise.
 */
using AppKit;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using System.Threading.Tasks;
using WorkSpacesClient.macOS.Infrastructure;
namespace WorkSpacesClient.macOS;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.macOS.UI.CustomView;
using Constant = WorkSpacesClient.macOS.UI.Constant.Style;

[Register("RegistrationViewController")]
public class RegistrationViewController : BaseViewController<IRegistrationPresenterInput>, IRegistrationPresenterOutput, INSComboBoxDelegate, INSTextFieldDelegate, INSComboBoxDataSource
{
	/// <summary>
	/// Item i of the combo box is element i here. It starts empty, so the data source reports zero
	/// items until a list arrives.
	/// </summary>
	private List<RegistrationPersistenceDto> _cachedRegistrationCodes;

	#region Constructors
	public RegistrationViewController(ObjCRuntime.NativeHandle handle) : base(handle)
	{
		Initialize();
	}

	[Export("initWithCoder:")]
	public RegistrationViewController(NSCoder coder) : base(coder)
	{
		Initialize();
	}

	public RegistrationViewController() : base("RegistrationView", NSBundle.MainBundle)
	{
		Initialize();
	}

	void Initialize()
	{
		_cachedRegistrationCodes = new List<RegistrationPersistenceDto>();
	}

	#endregion

	#region ViewController Lifecycle
	/// <summary>
	/// The combo box gets its data source and delegate here, so it has no items before the view
	/// first appears.
	/// </summary>
	public override void ViewWillAppear() {
		base.ViewWillAppear();
		SetStringsForUi();
		RegistrationInput.DataSource = this;
		RegistrationInput.Delegate = this;
		View.WantsLayer = true;
		View.Layer.BackgroundColor = Constant.DIALOG_BACKGROUND_COLOR.CGColor;
		ErrorText.TextColor = Constant.TITLE_ERROR_FONT_COLOR;
		RegisterButton.Activated += (sender, args) => OnRegisterClicked();
		RegisterButton.Title = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
		BackgroundImageView.AccessibilityElement = false;
		BackgroundImageView.Cell.AccessibilityElement = false;
	}
	#endregion

	/// <summary>
	/// Reapplies all texts and reloads from the current cache. It also asks the presenter to
	/// repopulate without waiting, so any new list arrives later.
	/// </summary>
	public void LanguageChanged(object sender, EventArgs args) {
		SetStringsForUi();
		SetLocalizedStringRelatedToRegList();
		RefreshRegistrationList();
		ReloadData();
	}
     
	void SetStringsForUi() {
        InfoText.StringValue = LocalizedStrings.REGISTRATION_PAGE_INTRO_MSG;
		ErrorText.StringValue = string.Empty;
        RegistrationInput.PlaceholderAttributedString =  new NSAttributedString(LocalizedStrings.REGISTRATION_INPUT_PLACE_HOLDER,
																				RegistrationInput.Font,
																				Constant.PLACEHOLDER_TEXT_COLOR);
    }
	
	/// <summary>
	/// With more than one saved code the intro switches to the existing-code message, and the alias
	/// hint appears only if no code has a description. For example, two codes without descriptions
	/// show both messages, while one code shows the default intro. The accessibility label of the
	/// input mirrors whichever intro text results.
	/// </summary>
	void SetLocalizedStringRelatedToRegList() {
		InfoText.StringValue = LocalizedStrings.REGISTRATION_PAGE_INTRO_MSG;
        AliasIntroText.StringValue = string.Empty;
		if(_cachedRegistrationCodes.Count > 1) {
			InfoText.StringValue = LocalizedStrings.REGISTRATION_PAGE_EXISTING_REG_CODE_INTRO_MSG;
			if(!CheckIfAliasApplied()){
				AliasIntroText.StringValue = LocalizedStrings.REGISTRATION_PAGE_ALIAS_HINTS_MSG;
			}
		}
		RegisterButton.Title = _cachedRegistrationCodes.Any() && RegistrationInput.SelectedIndex == 0 && RegistrationInput.StringValue.Equals(_cachedRegistrationCodes[0].CustomRegistrationData())?
											LocalizedStrings.REGISTER_BUTTON_TEXT_CONTINUE:
											LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
        RegistrationInput.AccessibilityLabel = InfoText.StringValue;
	}

	/// <summary>
	/// ToList takes a snapshot, so later changes to the caller's sequence do not reach the data
	/// source. The UI work is pushed to the main thread, so callers may invoke this from any
	/// thread.
	/// </summary>
	public void SetRegistrationList(IEnumerable<RegistrationPersistenceDto> cachedRegistrationCodes) {
		_cachedRegistrationCodes = cachedRegistrationCodes.ToList();
		InvokeOnMainThread(() => {
			SetLocalizedStringRelatedToRegList();
			ReloadData();
		});
	}
    /// <summary>
    /// True if at least one saved code has a non-null, non-empty CustomDescription.
    /// </summary>
    private bool CheckIfAliasApplied() {
        return _cachedRegistrationCodes.Find(rc => { return rc.CustomDescription != null && rc.CustomDescription != string.Empty; }) != null;
    }

    /// <summary>
    /// Logo priority is: the cobranding logo URL first, then a local branded file (only if
    /// IsCoBranded and the file exists), and finally the bundled WSLogo image. The first two
    /// sources each emit their own metric.
    /// </summary>
    public void SetWsAssets(PlatformWsAssetsDto platformAssets, ClientBrandingDto cobrandingDto)
    {
        InvokeOnMainThread(() =>
        {
            if (cobrandingDto?.DeviceTypeOsx != null && !string.IsNullOrEmpty(cobrandingDto.DeviceTypeOsx?.LogoUrl))
            {
                Metric.Emit(Operation.None, MetricName.CobrandingWorkspaceBrandedURL);
                var url = new NSUrl(cobrandingDto.DeviceTypeOsx.LogoUrl); 
                Logo.Image = new NSImage(url);
                url.Dispose();
            }
            else if (platformAssets?.IsCoBranded == true && File.Exists(platformAssets.WorkSpaceBrandedUrlFullPath))
            {
                Metric.Emit(Operation.None, MetricName.CobrandingWorkspaceLocalStorage);
                Logo.Image = new NSImage(platformAssets.WorkSpaceBrandedUrlFullPath);
            }
            else
                Logo.Image = NSImage.ImageNamed("WSLogo");
        });
    }

    /// <summary>
    /// Setting the text is queued on the main thread and not awaited. ConfigureAwait(false) means
    /// anything after the submit does not resume on the main thread.
    /// </summary>
    public async Task RegisterWithRegCodeAsync(string regCode)
	{
		InvokeOnMainThread(()=>
			RegistrationInput.StringValue = regCode
		);
        await Presenter.SubmitRegistration(regCode).ConfigureAwait(false);
    }

	/// <summary>
	/// This is async void, so callers cannot await it or observe its failures.
	/// </summary>
	public async void RefreshRegistrationList() {
		await Presenter.PopulateRegistrationCodeList();
	}

	/// <summary>
	/// The visible row count equals the list size. When the list is empty, the button falls back to
	/// Register because no item can be selected.
	/// </summary>
	void ReloadData() {
		RegistrationInput.ReloadData();
		RegistrationInput.VisibleItems = _cachedRegistrationCodes.Count;
		if(_cachedRegistrationCodes.Any()) {
			RegistrationInput.SelectItem(0);

		} else {
			RegisterButton.Title = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
		}
	}

	public new RegistrationView View => (RegistrationView)base.View;

	/// <summary>
	/// DidChangeValue signals a key-value change for stringValue. A high-priority VoiceOver
	/// announcement then reads the message aloud. The button stays in whatever state it was in, so
	/// it stays disabled after a click.
	/// </summary>
	public void ShowErrorWithoutRetry(string message)
	{
		ErrorText.StringValue = message;
		ErrorText.DidChangeValue("stringValue");
		var dict = new NSDictionary(NSAccessibilityNotificationUserInfoKeys.AnnouncementKey, new NSString(message),
			NSAccessibilityNotificationUserInfoKeys.PriorityKey, NSAccessibilityPriorityLevel.High);
		NSAccessibility.PostNotification(View.Window, NSAccessibilityElement.AnnouncementRequestedNotification, dict);
	}

    /// <summary>
    /// Re-enabling the button, which OnRegisterClicked disabled, is what lets the user submit
    /// again.
    /// </summary>
    public void ShowErrorWithRetry(string message)
    {
	    ErrorText.StringValue = message;
        RegisterButton.Enabled = true;
	    var dict = new NSDictionary(NSAccessibilityNotificationUserInfoKeys.AnnouncementKey, new NSString(message),
		    NSAccessibilityNotificationUserInfoKeys.PriorityKey, NSAccessibilityPriorityLevel.High);
	    NSAccessibility.PostNotification(View.Window, NSAccessibilityElement.AnnouncementRequestedNotification, dict);
    }

    /// <summary>
    /// Disabling first blocks repeated submissions until an error handler or a text or selection
    /// change enables the button again.
    /// </summary>
    private async void OnRegisterClicked()
    {
        RegisterButton.Enabled = false;
        var regSelectedIndex = (int)RegistrationInput.SelectedIndex;
        var regCode = RegistrationInput.StringValue;
        bool isRegSelection = false;
        // A saved entry counts only if the text still equals its display string. For example, if
        // entry 1 shows the alias "Office" and the text is "Office", that entry's real
        // RegistrationCode is sent. Edited text is sent as typed.
        if (regSelectedIndex >= 0 && regSelectedIndex < _cachedRegistrationCodes.Count && _cachedRegistrationCodes[regSelectedIndex].CustomRegistrationData().Equals(regCode))
        {
            // Setting regCode kept in return cachedRegistrationCode param, to avoid double lookup in presenter
            regCode = _cachedRegistrationCodes[regSelectedIndex].RegistrationCode;
            isRegSelection = true;
        }
        if (isRegSelection)
        {
            Metric.Emit(Operation.None, MetricName.RegLaunchUsingSavedReg);
        }
        else
        {
            // The same metric is emitted with value 0 to record that the launch did not use a
            // saved entry.
            Metric.Emit(Operation.None, MetricName.RegLaunchUsingSavedReg, 0f);
        }
        await Presenter.SubmitRegistration(regCode);
    }

    #region Handle combo box
    [Export("numberOfItemsInComboBox:")]
	public nint ItemCount(NSComboBox comboBox)
	{
		return _cachedRegistrationCodes.Count;
	}

	/// <summary>
	/// Returns null for an index outside the list, which can happen when the combo asks for items
	/// before the list has been updated.
	/// </summary>
	[Export("comboBox:objectValueForItemAtIndex:")]
	public NSObject ObjectValueForItem(NSComboBox comboBox, nint index)
	{
		// This workaround resolves problem occured due to slow Load registration data
		if(index >= _cachedRegistrationCodes.Count || index < 0) {
			return null;
		}
		return new NSString(_cachedRegistrationCodes[(int)index].CustomRegistrationData());
	}

	[Export("comboBox:indexOfItemWithStringValue:")]
	public nint IndexOfItem(NSComboBox comboBox, string value)
	{
		// Gives the first entry whose display string matches, or -1 if none does.
		return _cachedRegistrationCodes.FindIndex(regCodeData => regCodeData.CustomRegistrationData().Equals(value));
	}

	[Export("comboBoxSelectionDidChange:")]
	public void SelectionChanged(NSNotification notification) {
		RegisterButton.Title = RegistrationInput.SelectedIndex == 0 ? LocalizedStrings.REGISTER_BUTTON_TEXT_CONTINUE : LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
		ErrorText.StringValue = string.Empty;
        RegisterButton.Enabled = true;
    }

	[Export("controlTextDidChange:")]
	public void Changed(NSNotification notification) {
		RegisterButton.Title = LocalizedStrings.REGISTER_BUTTON_TEXT_REGISTER;
		ErrorText.StringValue = string.Empty;
        RegisterButton.Enabled = !string.IsNullOrEmpty(RegistrationInput.StringValue);
    }
    #endregion

	/// <summary>
	/// The outlets are bound from the RegistrationView nib and stay null until it loads.
	/// </summary>
	[Outlet]
	NSTextField AliasIntroText { get; set; }

	[Outlet]
	NSImageView BackgroundImageView { get; set; }

	[Outlet]
	NSTextField ErrorText { get; set; }

	[Outlet]
	NSTextField InfoText { get; set; }

	[Outlet]
	NSImageView Logo { get; set; }

	[Outlet]
	NSButton RegisterButton { get; set; }

	[Outlet]
	CustomComboBoxView RegistrationInput { get; set; }

    /// <summary>
    /// Because of the Enabled check, Enter does nothing while a submission is pending or the field
    /// is empty.
    /// </summary>
    [Action("DoneEditingRegCode:")]
	void DoneEditingRegCode(NSObject sender) {
		// Handle the the ENTER key otherwise ENTER will close the window
		if (this.RegisterButton.Enabled) {
			OnRegisterClicked();
		}
	}

	/// <summary>
	/// The null checks make repeated calls harmless, and nulling each outlet after Dispose keeps it
	/// from being used again.
	/// </summary>
	void ReleaseDesignerOutlets ()
	{
		if (ErrorText != null) {
			ErrorText.Dispose ();
			ErrorText = null;
		}
		
		if (InfoText != null) {
			InfoText.Dispose ();
			InfoText = null;
		}
		
		if (AliasIntroText != null) {
			AliasIntroText.Dispose ();
			AliasIntroText = null;
		}
		
		if (Logo != null) {
			Logo.Dispose ();
			Logo = null;
		}
		
		if (BackgroundImageView != null) {
			BackgroundImageView.Dispose ();
			BackgroundImageView = null;
		}
		
		if (RegisterButton != null) {
			RegisterButton.Dispose ();
			RegisterButton = null;
		}
		
		if (RegistrationInput != null) {
			RegistrationInput.Dispose ();
			RegistrationInput = null;
		}
    }
}
