/*
 * Drives the proxy settings dialog. SetData stores a baseline copy of a ProxySettings and pushes
 * it into three radio buttons, the address and port fields and three checkboxes. Every later
 * control change calls SetVisualState, which enables the address and port fields only for the
 * custom proxy choice and enables Save only while IsChanged sees a difference from that baseline.
 * Save reads the controls back into a new ProxySettings and hands it to the presenter, which can
 * answer through ShowValidationErrors, CloseWindow and the IPv6 enable and disable methods.
 * Turning dual-stack IPv6 on first shows a modal warning that can switch it back off.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using System.ComponentModel.DataAnnotations;
using WorkSpacesClient.Common.UseCases.ProxyUseCase;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.macOS.Util;

namespace WorkSpacesClient.macOS.UseCases.ProxyUseCase
{
    [Register("ProxyViewController")]
    public class ProxyViewController : BaseViewController<IProxyPresenterInput>, IProxyPresenterOutput
    {
        #region Computed Properties
        public override string Title => LocalizedStrings.PROXY_DIALOG_TITLE;

        /// <summary>
        /// Hides the base View with a typed cast, so it throws InvalidCastException if the loaded
        /// root view is not a ProxyView.
        /// </summary>
        public new ProxyView View => (ProxyView)base.View;

        /// <summary>
        /// The _initial_ fields hold the baseline set by SetData; IsChanged compares the live
        /// controls against them, so they must be set before the user edits anything.
        /// </summary>
        private ProxyType _initial_ProxyType;

        private string _initial_customProxyAddress;

        private string _initial_customProxyPort;
        
        private bool _initial_useTCPForWSP;

        private bool _initial_useTcpProxyForWSP;

        private bool _initial_useDualStackIPv6;

        /// <summary>
        /// The Updated properties read the live checkbox state rather than any stored value, so
        /// they always reflect the current UI.
        /// </summary>
        private bool UpdatedUseTCPForWSP => UseTCPOnlyForWSPCheckBox.State == NSCellStateValue.On;

        private bool UpdatedUseTCPProxyForWSP => UseTCPProxyForWSPCheckBox.State == NSCellStateValue.On;

        private bool UpdatedUseDualStackIPv6 => UseDualStackIPv6CheckBox.State == NSCellStateValue.On;
        #endregion

        #region Constructors

        // Called when created from unmanaged code
        public ProxyViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public ProxyViewController(NSCoder coder) : base(coder)
		{
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public ProxyViewController() : base ("ProxyView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        private void Initialize()
        {
        }

        #endregion

        #region LifeCycle

        /// <summary>
        /// Outlets are connected by now, so all localized text, accessibility setup and event
        /// wiring happen here; SetData also writes to these outlets and relies on them being
        /// connected.
        /// </summary>
        public override void ViewDidLoad()
        {
            ProxySettingsBox.Title = LocalizedStrings.PROXY_HEADER;
            IsNoProxyEnabled.Title = LocalizedStrings.NO_PROXY;
            IsSystemProxyEnabled.Title = LocalizedStrings.USE_OS_PROXY;
            IsCustomProxyEnabled.Title = LocalizedStrings.USE_CUSTOM_PROXY;

            IsNoProxyEnabled.AccessibilityHelp = LocalizedStrings.PROXY_HEADER;
            IsSystemProxyEnabled.AccessibilityHelp = LocalizedStrings.PROXY_HEADER;
            IsCustomProxyEnabled.AccessibilityHelp = LocalizedStrings.PROXY_HEADER;

            WSPStreamingSettingsBox.Title = LocalizedStrings.WSP_STREAMING_SETTINGS_HEADER;
            UseTCPOnlyForWSPCheckBox.Title = LocalizedStrings.USE_TCP_ONLY;
            UseTCPProxyForWSPCheckBox.Title = LocalizedStrings.USE_PROXY_FOR_TCP;
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            SaveButton.Title = LocalizedStrings.SAVE_BUTTON;

            // When the localized Save title has six or more characters, Cancel moves 27 points
            // left and Save 15 points left; this runs once per load and the original origins are
            // not restored.
            if(SaveButton.Title.Length >= 6)
            {
                CancelButton.SetFrameOrigin(new CoreGraphics.CGPoint(CancelButton.Frame.X - 27, CancelButton.Frame.Y));
                SaveButton.SetFrameOrigin(new CoreGraphics.CGPoint(SaveButton.Frame.X - 15, SaveButton.Frame.Y));
            }
            // Re-running SetVisualState on every text change lets the Save button turn on or off
            // as the user types, not just on focus loss.
            Address.Changed += (sender, e) => SetVisualState();
            Address.UsesSingleLineMode = true;
            Port.Changed += (sender, e) => SetVisualState();
            Port.UsesSingleLineMode = true;
            // Gives the fields a backing layer so that Address.Layer and Port.Layer exist when
            // SetVisualState sets border colour and width.
            Address.WantsLayer = true;
            Port.WantsLayer = true;
            Address.AccessibilityLabel = LocalizedStrings.PROXY_IP_ADDRESS;
            Port.AccessibilityLabel = LocalizedStrings.PROXY_PORT;

            // The visible labels are hidden from accessibility because the same strings are
            // already set as the fields' own AccessibilityLabel, which avoids announcing them
            // twice.
            IPAddressLabel.StringValue = LocalizedStrings.PROXY_IP_ADDRESS;
            IPAddressLabel.SizeToFit();
            IPAddressLabel.Cell.AccessibilityElement = false;
            PortNumberLabel.StringValue = LocalizedStrings.PROXY_PORT;
            PortNumberLabel.SizeToFit();
            PortNumberLabel.Cell.AccessibilityElement = false;
            ProxyColonTextField.Cell.AccessibilityElement = false;
            RadioButtonGroup.AccessibilityRole = NSAccessibilityRoles.RadioGroupRole;

            WSPStreamingSettingsDisclaimerLabel.StringValue = LocalizedStrings.WSP_STREAMING_SETTINGS_DISCLAIMER;
            WSPStreamingSettingsDisclaimerLabel.SizeToFit();

            GeneralConnectionSettingsBox.Title = LocalizedStrings.GENERAL_CONNECTION_SETTINGS_HEADER;
            UseDualStackIPv6CheckBox.Title = LocalizedStrings.USE_DUAL_STACK_IPV6;
            UseDualStackIPv6DisabledDisclaimer.StringValue = LocalizedStrings.USE_DUAL_STACK_IPV6_DISABLED_MESSAGE;
            UseDualStackIPv6DisabledDisclaimer.SizeToFit();
            // The IPv6 disclaimer starts hidden; only DisableIPv6Setting shows it.
            UseDualStackIPv6DisabledDisclaimer.Hidden = true;
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// True when any setting differs from the SetData baseline. Address and port count only
        /// while the custom proxy is selected, so with the SYSTEM choice held from the start,
        /// differing text in the fields still gives false.
        /// </summary>
        public bool IsChanged
        { 
            get
            {
               return !(
                   _initial_ProxyType == GetProxyTypeFromUI()
                   && (GetProxyTypeFromUI() != ProxyType.CUSTOM || (_initial_customProxyAddress == Address.StringValue && _initial_customProxyPort == Port.StringValue))
                   && _initial_useTCPForWSP == UpdatedUseTCPForWSP
                   && _initial_useTcpProxyForWSP == UpdatedUseTCPProxyForWSP
                   && _initial_useDualStackIPv6 == UpdatedUseDualStackIPv6
                );
            }
        }
        
        /// <summary>
        /// A null argument yields ProxyType.NONE, null address and port, and all three flags false.
        /// Because the controls are filled from the same baseline, IsChanged is false right after
        /// this call and SetVisualState leaves Save disabled.
        /// </summary>
        public void SetData(ProxySettings proxySettings)
        {
            _initial_ProxyType = proxySettings?.ProxyType ?? ProxyType.NONE;
            _initial_customProxyAddress = proxySettings?.ProxyAddress;
            _initial_customProxyPort = proxySettings?.ProxyPort;
            _initial_useTCPForWSP = proxySettings?.UseTCPOnlyForWSP ?? false;
            _initial_useTcpProxyForWSP = proxySettings?.UseProxyForWSPTCP ?? false;
            _initial_useDualStackIPv6 = proxySettings?.UseDualStackIPv6 ?? false;

            IsNoProxyEnabled.IntValue = _initial_ProxyType == ProxyType.NONE ? 1 : 0;
            IsSystemProxyEnabled.IntValue = _initial_ProxyType == ProxyType.SYSTEM ? 1 : 0;
            IsCustomProxyEnabled.IntValue = _initial_ProxyType == ProxyType.CUSTOM ? 1 : 0;
            Address.StringValue = _initial_customProxyAddress;
            Port.StringValue = _initial_customProxyPort;
            UseTCPOnlyForWSPCheckBox.State = _initial_useTCPForWSP ? NSCellStateValue.On : NSCellStateValue.Off;
            UseTCPProxyForWSPCheckBox.State = _initial_useTcpProxyForWSP ? NSCellStateValue.On : NSCellStateValue.Off;
            UseDualStackIPv6CheckBox.State = _initial_useDualStackIPv6 ? NSCellStateValue.On : NSCellStateValue.Off;

            SetVisualState();
        }

        /// <summary>
        /// Syncs the controls with the current radio choice and refreshes Save; every action
        /// handler and text-change event funnels through here.
        /// </summary>
        private void SetVisualState()
        {
            bool enable = GetProxyTypeFromUI() == ProxyType.CUSTOM;
            Address.Enabled = enable;
            Port.Enabled = enable;

            if (enable)
            {
                // A one-point border marks the editable fields; a width of zero in the else branch
                // removes it without touching the colour.
                Address.Layer.BorderColor = NSColor.FromCalibratedRgb(117, 145, 168).CGColor;
                Port.Layer.BorderColor = NSColor.FromCalibratedRgb(117, 145, 168).CGColor;
                Address.Layer.BorderWidth = 1;
                Port.Layer.BorderWidth = 1;
            }
            else
            {
                Address.Layer.BorderWidth = 0;
                Port.Layer.BorderWidth = 0;
            }

            SaveButton.Enabled = IsChanged;
        }

        /// <summary>
        /// Checks SYSTEM before CUSTOM and falls back to NONE when neither is on, so NONE is
        /// returned even if no radio button is selected.
        /// </summary>
        private ProxyType GetProxyTypeFromUI()
        {
            ProxyType proxyType = ProxyType.NONE;
            if (IsSystemProxyEnabled.IntValue == 1)
            {
                proxyType = ProxyType.SYSTEM;
            } 
            else if (IsCustomProxyEnabled.IntValue == 1)
            {
                proxyType = ProxyType.CUSTOM;
            }

            return proxyType;
        }

        /// <summary>
        /// ValidationResult.Success is null, so both a success result and a null argument return
        /// here without clearing earlier invalid marks.
        /// </summary>
        public void ShowValidationErrors(ValidationResult validationResult)
        {
            if (ReferenceEquals(validationResult, ValidationResult.Success))
            {
                return;
            }

            // The member names checked here match the ProxySettings property names; each field is
            // marked valid or invalid on its own, so an error naming only ProxyPort clears a
            // previous mark on Address.
            if (validationResult.MemberNames.Contains("ProxyAddress") == true)
            {
                Address.MarkInvalid();
            }
            else
            {
                Address.MarkValid();
            }

            if (validationResult.MemberNames.Contains("ProxyPort") == true)
            {
                Port.MarkInvalid();
            }
            else 
            {
                Port.MarkValid();
            }
        }

        public void CloseWindow()
        {
            // Closes the hosting window through the view, so the view must already be shown in a
            // window.
            View.Window.Close();
        }

        /// <summary>
        /// Unchecking is not done here: the checkbox keeps its current state and only becomes
        /// uneditable, with the disclaimer explaining why.
        /// </summary>
        public void DisableIPv6Setting()
        {
            UseDualStackIPv6DisabledDisclaimer.Hidden = false;
            UseDualStackIPv6CheckBox.Enabled = false;
        }

        public void EnableIPv6Setting()
        {
            UseDualStackIPv6DisabledDisclaimer.Hidden = true;
            UseDualStackIPv6CheckBox.Enabled = true;
        }

        /// <summary>
        /// Buttons are added in order, and NSAlert returns 1000, 1001 and 1002 for the first,
        /// second and third buttons, which UseDualStackIPv6Clicked relies on.
        /// </summary>
        private NSAlert GetIPv6EnableWarning()
        {
            NSAlert alert = new NSAlert() { MessageText = LocalizedStrings.USE_DUAL_STACK_IPV6_WARNING_TITLE, InformativeText = LocalizedStrings.USE_DUAL_STACK_IPV6_WARNING_TEXT };

            alert.AddButton(LocalizedStrings.USE_DUAL_STACK_IPV6_WARNING_CONTINUE);
            alert.AddButton(LocalizedStrings.CANCEL_BUTTON);
            alert.AddButton(LocalizedStrings.USE_DUAL_STACK_IPV6_WARNING_LEARNMORE);

            alert.AlertStyle = NSAlertStyle.Warning;

            return alert;
        }
        #endregion

        #region Outlets
        /// <summary>
        /// Outlets are set by the nib loader and are null until the view loads.
        /// </summary>
        [Outlet]
        NSTextField Address { get; set; }

        [Outlet]
        NSButton CancelButton { get; set; }

        [Outlet]
        NSBox GeneralConnectionSettingsBox { get; set; }

        [Outlet]
        NSTextField IPAddressLabel { get; set; }

        [Outlet]
        NSButton IsCustomProxyEnabled { get; set; }

        [Outlet]
        NSButton IsNoProxyEnabled { get; set; }

        [Outlet]
        NSButton IsSystemProxyEnabled { get; set; }

        [Outlet]
        NSTextField Port { get; set; }

        [Outlet]
        NSTextField PortNumberLabel { get; set; }

        [Outlet]
        NSTextField ProxyColonTextField { get; set; }

        [Outlet]
        NSBox ProxySettingsBox { get; set; }

        [Outlet]
        NSView RadioButtonGroup { get; set; }

        [Outlet]
        NSButton SaveButton { get; set; }

        [Outlet]
        NSButton UseDualStackIPv6CheckBox { get; set; }

        [Outlet]
        NSTextField UseDualStackIPv6DisabledDisclaimer { get; set; }

        [Outlet]
        NSButton UseTCPOnlyForWSPCheckBox { get; set; }

        [Outlet]
        NSButton UseTCPProxyForWSPCheckBox { get; set; }

        [Outlet]
        NSBox WSPStreamingSettingsBox { get; set; }

        [Outlet]
        NSTextField WSPStreamingSettingsDisclaimerLabel { get; set; }
        #endregion

        #region Actions
        [Action("Cancel:")]
        void Cancel(NSObject sender)
        {
            CloseWindow();
        }

        /// <summary>
        /// Address and port are copied even when the custom proxy is not selected, so the presenter
        /// receives whatever text the fields hold. This method does not close the window.
        /// </summary>
        [Action("Save:")]
        void Save(NSObject sender)
        {            
            ProxyType proxyType = GetProxyTypeFromUI();

            ProxySettings proxySettings = new ProxySettings
            {
                ProxyAddress = Address.StringValue,
                ProxyPort = Port.StringValue,
                ProxyType = proxyType,
                UseTCPOnlyForWSP = UpdatedUseTCPForWSP,
                UseProxyForWSPTCP = UpdatedUseTCPProxyForWSP,
                UseDualStackIPv6 = UpdatedUseDualStackIPv6
            };

            Presenter.SetData(proxySettings);
        }

        [Action("UseDualStackIPv6Clicked:")]
        void UseDualStackIPv6Clicked(NSObject sender)
        {
            // The warning appears only when the click has just turned the box on; turning it off
            // skips straight to SetVisualState.
            if (UpdatedUseDualStackIPv6)
            {
                NSAlert alert = GetIPv6EnableWarning();
                nint responseCode = alert.RunModal();

                // 1001 is the second button, Cancel, which turns the box back off; 1000, Continue,
                // leaves it on.
                if (responseCode == 1001)
                {
                    UseDualStackIPv6CheckBox.State = NSCellStateValue.Off;
                }
                else if (responseCode == 1002)
                {
                    // 1002 is the third button, Learn more, which turns the box off and opens a
                    // help page in the default browser.
                    UseDualStackIPv6CheckBox.State = NSCellStateValue.Off;
                    NSUrl url = new NSUrl("https://docs.example/workspaces/latest/adminguide/workspaces-port-requirements.html");
                    NSWorkspace.SharedWorkspace.OpenUrl(url);
                    url.Dispose();
                }

                alert.Dispose();
            }

            // Runs after any change the alert made, so Save reflects the final checkbox state: for
            // example, Cancel from an off baseline leaves IsChanged false.
            SetVisualState();
        }

        /// <summary>
        /// The shared handler for all three proxy radio buttons; SetVisualState toggles the address
        /// and port fields based on the new choice.
        /// </summary>
        [Action("UseProxyClicked:")]
        void UseProxyClicked(NSObject sender)
        {
            SetVisualState();
        }

        [Action("UseTCPOnlyForWSPClicked:")]
        void UseTCPOnlyForWSPClicked(NSObject sender)
        {
            SetVisualState();
        }

        [Action("UseTCPProxyForWSPClicked:")]
        void UseTCPProxyForWSPClicked(NSObject sender)
        {
            SetVisualState();
        }
        #endregion

        // Release Designer Outlets
        void ReleaseDesignerOutlets()
        {
            // Each outlet is disposed and set to null, and the null checks make a second call do
            // nothing.
            if (Address != null)
            {
                Address.Dispose ();
                Address = null;
            }

            if (CancelButton != null)
            {
                CancelButton.Dispose ();
                CancelButton = null;
            }

            if (IPAddressLabel != null)
            {
                IPAddressLabel.Dispose ();
                IPAddressLabel = null;
            }

            if (IsCustomProxyEnabled != null)
            {
                IsCustomProxyEnabled.Dispose ();
                IsCustomProxyEnabled = null;
            }

            if (IsNoProxyEnabled != null)
            {
                IsNoProxyEnabled.Dispose ();
                IsNoProxyEnabled = null;
            }

            if (IsSystemProxyEnabled != null)
            {
                IsSystemProxyEnabled.Dispose ();
                IsSystemProxyEnabled = null;
            }

            if (Port != null)
            {
                Port.Dispose ();
                Port = null;
            }

            if (PortNumberLabel != null)
            {
                PortNumberLabel.Dispose ();
                PortNumberLabel = null;
            }

            if (ProxyColonTextField != null) {
                ProxyColonTextField.Dispose ();
                ProxyColonTextField = null;
            }

            if (ProxySettingsBox != null) {
                ProxySettingsBox.Dispose ();
                ProxySettingsBox = null;
            }

            if (RadioButtonGroup != null) {
                RadioButtonGroup.Dispose ();
                RadioButtonGroup = null;
            }

            if (SaveButton != null)
            {
                SaveButton.Dispose ();
                SaveButton = null;
            }

            if (UseTCPOnlyForWSPCheckBox != null) {
                UseTCPOnlyForWSPCheckBox.Dispose ();
                UseTCPOnlyForWSPCheckBox = null;
            }

            if (UseTCPProxyForWSPCheckBox != null) {
                UseTCPProxyForWSPCheckBox.Dispose ();
                UseTCPProxyForWSPCheckBox = null;
            }

            if (WSPStreamingSettingsBox != null) {
                WSPStreamingSettingsBox.Dispose ();
                WSPStreamingSettingsBox = null;
            }

            if (WSPStreamingSettingsDisclaimerLabel != null) {
                WSPStreamingSettingsDisclaimerLabel.Dispose ();
                WSPStreamingSettingsDisclaimerLabel = null;
            }

            if (UseDualStackIPv6CheckBox != null) {
                UseDualStackIPv6CheckBox.Dispose();
                UseDualStackIPv6CheckBox = null;
            }

            if (GeneralConnectionSettingsBox != null) {
                GeneralConnectionSettingsBox.Dispose();
                GeneralConnectionSettingsBox = null;
            }

            if (UseDualStackIPv6DisabledDisclaimer != null) {
                UseDualStackIPv6DisabledDisclaimer.Dispose();
                UseDualStackIPv6DisabledDisclaimer = null;
            }
        }
    }
}
