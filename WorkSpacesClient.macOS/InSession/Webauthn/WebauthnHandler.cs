/*
 * Shows WebAuthn prompts as sheets on the in-session window: touch or verification, PIN entry, PIN
 * setup, registration confirmation, credential selection, and a cancel-in-progress spinner. Each
 * NSAlert is built lazily on first use and then reused, with its per-call text refreshed each
 * time. The most recently begun sheet is kept in _presentedAlert so that CloseDialog can end it.
 * The sheet response handlers send user input to callbacks supplied by SetRequestHandlers: PIN
 * strings, confirmation, the selected credential row, or cancellation.
 */
using System;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using WorkSpacesClient.macOS.InSession.InSessionWC;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.InSession.Webauthn
{
    public class WebauthnHandler
    {
        private NSAlert _touchAlert;
        private NSAlert _cancelAlert;
        private NSAlert _confirmationAlert;
        private NSAlert _pinAlert;
        private NSAlert _pinSetupAlert;
        private NSAlert _credentialAlert;
        /// <summary>
        /// SessionWindow is the parent window for every sheet, so it must be set before any dialog
        /// is shown.
        /// </summary>
        internal InSessionWindow SessionWindow { private get; set; }
        /// <summary>
        /// Holds the most recently begun alert. It is never reset, so CloseDialog always targets
        /// the last sheet shown.
        /// </summary>
        private NSAlert _presentedAlert;

        /// <summary>
        /// Any of the request callbacks may be null, and each is checked before it is invoked.
        /// _showOverlay is invoked directly by the touch, PIN, PIN setup and confirmation dialogs,
        /// so SetOverlayHandlers must come first.
        /// </summary>
        Action<String> _setPin;
        Action _confirmRegistration;
        Action _cancelRequest;
        Action<Int32> _setSelectedCredential;
        Action _showOverlay;
        Action _hideOverlay;

        public WebauthnHandler()
        {
            
        }

        /// <summary>
        /// Shown after the user cancels a verification touch request: a sheet with a spinner and no
        /// visible button. It stays open until CloseDialog ends it through _presentedAlert.
        /// </summary>
        private void CancelClicked()
        {
            if (_cancelAlert == null)
            {
                _cancelAlert = new NSAlert();
                _cancelAlert.MessageText = LocalizedStrings.WEBAUTHN_CANCEL_PROGRESS_TITLE_TEXT;
                _cancelAlert.InformativeText = LocalizedStrings.WEBAUTHN_CANCEL_PROGRESS_INFO_TEXT;
                _cancelAlert.AlertStyle = NSAlertStyle.Informational;
                // An NSAlert with no added buttons shows a default OK button. Adding one hidden
                // button means the sheet shows no button at all.
                _cancelAlert.AddButton(LocalizedStrings.CANCEL_BUTTON).Hidden = true;

                var pBar = new NSProgressIndicator();
                pBar.Style = NSProgressIndicatorStyle.Spinning;
                pBar.ControlSize = NSControlSize.Small;
                pBar.UsesThreadedAnimation = true;
                pBar.SizeToFit();
                pBar.StartAnimation(_cancelAlert);
                _cancelAlert.AccessoryView = pBar;
            }

            // The response is only logged. Ending this sheet calls no callback.
            _cancelAlert.BeginSheet(SessionWindow, response => {
                Log.Info("Webauthn cancel progress dialog closed");
            });
            _presentedAlert = _cancelAlert;

        }

        public void SetOverlayHandlers(Action showOverlay, Action hideOverlay)
        {
            _showOverlay = showOverlay;
            _hideOverlay = hideOverlay;
        }

        public void SetRequestHandlers(Action<String> pinHandler, Action confirmationHandler, Action<Int32> setCredentialHandler, Action cancelRequestHandler)
        {
            _setPin = pinHandler;
            _confirmRegistration = confirmationHandler;
            _setSelectedCredential = setCredentialHandler;
            _cancelRequest = cancelRequestHandler;

        }

        /// <summary>
        /// Displays a dialog to the user indicating if the viewer needs to select a device or verify his credentials
        /// </summary>
        /// <param name="touchRequestType">Type of touch request to display </param>
        /// <param name="relayingParty">Domain of the site requiring webauthn</param>
        public void DisplayTouchRequests(TouchRequestType touchRequestType, String relayingParty)
        {
            // The message depends on the request type. Any type other than DeviceSelection or
            // Verification closes the current dialog and hides the overlay instead of showing
            // anything.
            string message = "";
            switch (touchRequestType)
            {
                case TouchRequestType.DeviceSelection:
                    message = LocalizedStrings.WEBAUTHN_DEVICE_SELECTION_TEXT;
                    break;
                case TouchRequestType.Verification:
                    message = LocalizedStrings.WEBAUTHN_DEVICE_VERIFICATION_TEXT;
                    break;
                default:
                    CloseDialog();
                    return;
            }

            // The alert and its single Cancel button are created once. Only the title and message
            // change from call to call.
            if (_touchAlert == null)
            {
                _touchAlert = new NSAlert();
                _touchAlert.AlertStyle = NSAlertStyle.Informational;
                _touchAlert.AddButton(LocalizedStrings.CANCEL_BUTTON);
            }
            
            _touchAlert.MessageText = string.Format(LocalizedStrings.WEBAUTHN_TOUCH_REQUEST_TITLE_TEXT, relayingParty);
            _touchAlert.InformativeText = message;

            _showOverlay.Invoke();
            // Cancel is the only button, so First means Cancel. That response calls the cancel
            // handler, and for Verification it then shows the spinner sheet. Any other response is
            // only logged.
            _touchAlert.BeginSheetForResponse(SessionWindow, response => {
                Log.Info("User cancelled webauthn request");
                if (response == (long)NSAlertButtonReturn.First && _cancelRequest != null)
                {
                    _cancelRequest();
                    if (touchRequestType == TouchRequestType.Verification)
                        CancelClicked();
                }
            });
            _presentedAlert = _touchAlert;

        }

        /// <summary>
        /// Displays a dialog to the user to obtain the pin for device setup or verification 
        /// </summary>
        /// <param name="retry">True if a retry attempt</param>
        /// <param name="attemptsRemaining">TOtal number of attemps available</param>
        public void DisplayPinDialog(bool retry, ulong attemptsRemaining)
        {
            // The PIN alert is built once. Its accessory view holds the secure input at subview 0
            // and the incorrect-PIN label at subview 1, and the lookups below depend on that
            // order.
            if (_pinAlert == null)
            {
                _pinAlert = new NSAlert();

                _pinAlert.MessageText = LocalizedStrings.WEBAUTHN_PIN_TEXT;
                _pinAlert.InformativeText = LocalizedStrings.WEBAUTHN_PIN_INFO_TEXT;
                _pinAlert.AlertStyle = NSAlertStyle.Informational;

                var btn = _pinAlert.AddButton(LocalizedStrings.NEXT_BUTTON);
                // Next starts out disabled. The Changed handler attached below enables it only
                // while the input holds text.
                btn.Enabled = false;

                _pinAlert.AddButton(LocalizedStrings.CANCEL_BUTTON);

                var txtField = new NSSecureTextField(new CGRect(50, 45, 100, 25));
                
                NSTextField incorrectTxt = new NSTextField(new CGRect(10, 0, 200, 35));
                incorrectTxt.StringValue = string.Format(LocalizedStrings.WEBAUTHN_INCORRECT_PIN_TEXT, attemptsRemaining.ToString());
                incorrectTxt.TextColor = NSColor.Red;
                incorrectTxt.Editable = false;
                incorrectTxt.Selectable = false;
                incorrectTxt.DrawsBackground = false;
                incorrectTxt.Bezeled = false;
                incorrectTxt.SizeToFit();

                NSView customView = new NSView(new CGRect(0, 0, 200, 80));
                customView.AddSubview(txtField);
                customView.AddSubview(incorrectTxt);
                customView.WantsLayer = true;
                
                _pinAlert.AccessoryView = customView;

                // This handler is attached only once, when the alert is created, and it toggles
                // the same Next button each time.
                txtField.Changed += (object sender, EventArgs e) =>
                {
                    if (string.IsNullOrEmpty(((sender as NSNotification).Object as NSSecureTextField).StringValue))
                        btn.Enabled = false;
                    else
                        btn.Enabled = true;
                };

            }

            // The input is cleared on every display so that a PIN from an earlier attempt is never
            // shown again.
            NSSecureTextField input = _pinAlert.AccessoryView?.Subviews?[0] as NSSecureTextField;
            if(input != null)
                input.StringValue = "";

            var incorrectPinText = _pinAlert.AccessoryView?.Subviews?[1] as NSTextField;
            if (incorrectPinText != null)
            {
                incorrectPinText.StringValue = string.Format(LocalizedStrings.WEBAUTHN_INCORRECT_PIN_TEXT, attemptsRemaining.ToString());
                // The label is visible only on a retry, and its text is rebuilt with the current
                // attemptsRemaining. For example, a retry with 3 attempts left shows the formatted
                // count 3.
                incorrectPinText.Hidden = (retry) ? false : true;
            }
          

            // Next is disabled again because the input has just been emptied. Typing turns it back
            // on through the Changed handler.
            var button = _pinAlert.Buttons?[0];
            if (button != null)
                button.Enabled = false;

            _showOverlay.Invoke();
            // Next passes the typed PIN to the pin callback. Cancel, or any other response, calls
            // the cancel callback.
            _pinAlert.BeginSheetForResponse(SessionWindow, response => {
                if (response == (long)NSAlertButtonReturn.First)
                {
                    if (_setPin != null && input != null)
                    {
                        _setPin(input.StringValue);
                    }
                }
                else
                {
                    Log.Info("User cancelled webauthn request");
                    if (_cancelRequest != null)
                    {
                        _cancelRequest();
                    }
                }
            });
            //deselect other buttons
            _pinAlert.Window.MakeFirstResponder(input);
            _presentedAlert = _pinAlert;
        }

        /// <summary>
        /// The PIN setup dialog validates its own input. On a failed check it shows the same alert
        /// again in Critical style with an error message, and no PIN is passed on until every check
        /// succeeds.
        /// </summary>
        public void DisplayPinSetupDialog(NSAlertStyle alertStyle = NSAlertStyle.Informational, string errorMessage = null)
        {
            if (_pinSetupAlert == null)
            {
                _pinSetupAlert = new NSAlert();
                _pinSetupAlert.MessageText = LocalizedStrings.WEBAUTHN_PIN_SETUP_TEXT;
                _pinSetupAlert.InformativeText = LocalizedStrings.WEBAUTHN_PIN_SETUP_INFO_TEXT;
                _pinSetupAlert.AddButton(LocalizedStrings.NEXT_BUTTON);
                _pinSetupAlert.AddButton(LocalizedStrings.CANCEL_BUTTON);


                // Subview order matters: the PIN field is at 0 and the confirm field is at 1, as
                // looked up after this block.
                var txtField = new NSSecureTextField(new CGRect(0, 30, 150, 25));
                txtField.PlaceholderString = "enter PIN";
                var confirmTxtField = new NSSecureTextField(new CGRect(0, 0, 150, 25));
                confirmTxtField.PlaceholderString = "confirm PIN";
                NSView customView = new NSView(new CGRect(0, 0, 160, 60));
                customView.AddSubview(txtField);
                customView.AddSubview(confirmTxtField);


                _pinSetupAlert.AccessoryView = customView;
            }

            // A null or blank errorMessage restores the default info text, so an earlier error
            // does not stay on screen.
            _pinSetupAlert.InformativeText = string.IsNullOrWhiteSpace(errorMessage) ? LocalizedStrings.WEBAUTHN_PIN_SETUP_INFO_TEXT : errorMessage;

            _showOverlay.Invoke();

            // Unlike the PIN dialog, these fields are not cleared here, so on a re-display after
            // an error the previous entries are still there.
            NSSecureTextField pin_txt_field = _pinSetupAlert.AccessoryView?.Subviews?[0] as NSSecureTextField;
            NSSecureTextField pin_confirm_txt_field = _pinSetupAlert.AccessoryView?.Subviews?[1] as NSSecureTextField;

            _pinSetupAlert.AlertStyle = alertStyle;
            _pinSetupAlert.BeginSheetForResponse(SessionWindow, response => {
                if (response == (long)NSAlertButtonReturn.First)
                {
                    string pin = pin_txt_field?.StringValue;
                    string confirm_pin = pin_confirm_txt_field?.StringValue;
                    // Checks run in order: empty, then mismatch, then length. Each failure shows
                    // the dialog again and returns without calling the pin callback.
                    if(string.IsNullOrWhiteSpace(pin) || string.IsNullOrWhiteSpace(confirm_pin))
                    {
                        DisplayPinSetupDialog(NSAlertStyle.Critical, LocalizedStrings.WEBAUTHN_PIN_SETUP_ERROR_PIN_EMPTY_TEXT);
                        return;
                    }
                    if(pin != confirm_pin)
                    {
                        DisplayPinSetupDialog(NSAlertStyle.Critical, LocalizedStrings.WEBAUTHN_PIN_SETUP_ERROR_PIN_MISMATCH_TEXT);
                        return;
                    }
                    // The length is counted in characters and must fall between 6 and 63. For
                    // example, "12345" fails with the invalid-length error and "123456" passes.
                    if(pin.Length < 6 || pin.Length > 63)
                    {
                        DisplayPinSetupDialog(NSAlertStyle.Critical, LocalizedStrings.WEBAUTHN_PIN_SETUP_ERROR_INVALID_LENGTH_TEXT);
                        return;
                    }

                    if (_setPin != null)
                    {
                        _setPin(pin);
                    }
                }
                else
                {
                    Log.Info("User cancelled webauthn request");
                    if (_cancelRequest != null)
                    {
                        // CancelOperation hides the overlay, ends this sheet and then calls the
                        // cancel handler. Because of the null check, none of that happens when no
                        // cancel handler is set.
                        this.CancelOperation();
                    }
                }
            });
            // Focus goes to the first PIN field so the user can type at once.
            _pinSetupAlert.Window.MakeFirstResponder(pin_txt_field);
            _presentedAlert = _pinSetupAlert;

        }
        /// <summary>
        /// Display to user asking for confirmation to allow user registration 
        /// </summary>
        /// <param name="username">Username to finish regsitration to</param>
        /// <param name="relayingParty">Domain of the registration</param>
        public void DisplayConfirmationDialog(String username, String relayingParty)
        {
            if (_confirmationAlert == null)
            {
                _confirmationAlert = new NSAlert();
                _confirmationAlert.MessageText = LocalizedStrings.WEBAUTHN_SECURITY_KEY_SETUP_TEXT;
                _confirmationAlert.AlertStyle = NSAlertStyle.Informational;
                _confirmationAlert.AddButton(LocalizedStrings.NEXT_BUTTON);
                _confirmationAlert.AddButton(LocalizedStrings.CANCEL_BUTTON);

            }
            _showOverlay.Invoke();

            // The format receives relayingParty as argument 0 and username as argument 1.
            _confirmationAlert.InformativeText = String.Format(LocalizedStrings.WEBAUTHN_CONFIRMATION_TEXT, relayingParty, username);
            // Next confirms the registration. Any other response calls the cancel handler.
            _confirmationAlert.BeginSheetForResponse(SessionWindow, response => {
                if (response == (long)NSAlertButtonReturn.First)
                {
                    if (_confirmRegistration != null)
                    {
                        _confirmRegistration();
                    }
                }
                else
                {
                    Log.Info("User cancelled webauthn request");
                    if (_cancelRequest != null)
                    {
                        _cancelRequest();
                    }
                }
            });
            _presentedAlert = _confirmationAlert;

        }

        /// <summary>
        /// Display to user to allow user to select a finger print credential to use
        /// </summary>
        /// <param name="userProfiles">Bundled string into string array for all the available profiles</param>
        /// <param name="relayingParty">Domain which to display information about</param>
        public void DisplayCredentialSelectionDialog(string[] userProfiles, String relayingParty)
        {
            
            // Built once: a headerless, single-column table inside a scroll view with a gray
            // border, with rows 40 points high.
            if (_credentialAlert == null)
            {
                var scrollView = new NSScrollView(new CGRect(0, 0, 300, 200));
                scrollView.HasHorizontalScroller = false;
                scrollView.HasVerticalScroller = true;
                
                //showing the line around the tavlview
                scrollView.WantsLayer = true;
                scrollView.Layer.BorderColor = NSColor.Gray.CGColor;
                scrollView.Layer.BorderWidth = 2;
                
                scrollView.AutohidesScrollers = true;
                scrollView.ScrollerStyle = NSScrollerStyle.Overlay;
                var tableView = new NSTableView(new CGRect(0, 0, 300, 200));
                tableView.HeaderView = null;
                tableView.WantsLayer = true;

                tableView.GridStyleMask = NSTableViewGridStyle.SolidHorizontalLine;
                tableView.RowHeight = 40;

                var column = new NSTableColumn();
                tableView.AddColumn(column);
                scrollView.DocumentView = tableView;

                _credentialAlert = new NSAlert();
                _credentialAlert.AlertStyle = NSAlertStyle.Informational;
                _credentialAlert.MessageText = LocalizedStrings.WEBAUTHN_CREDENTIAL_SELECTION_TITLE_TEXT;
                _credentialAlert.AccessoryView = scrollView;
                // The only button is the literal "Cancel", so a response of First always means the
                // user cancelled.
                _credentialAlert.AddButton("Cancel");
                _credentialAlert.Layout();
            }
            _credentialAlert.InformativeText = string.Format(LocalizedStrings.WEBAUTHN_CREDENTIAL_SELECTION_TEXT, relayingParty);

            // A new data source and delegate are created on every call, so the table shows the
            // current profiles. The delegate captures _setSelectedCredential as it is at this
            // moment, so SetRequestHandlers must be called first.
            var tv = (_credentialAlert.AccessoryView as NSScrollView)?.DocumentView as NSTableView;
            if (tv != null)
            {
                var ds = new UserProfileDataSource(userProfiles);
                tv.DataSource = ds;
                var del = new UserProfileDelegate(ds, _setSelectedCredential);
                tv.Delegate = del;
            }
            // Selecting a row does not end this sheet. Selection is reported through the delegate,
            // and the sheet closes through CloseDialog or the Cancel button.
            _credentialAlert.BeginSheetForResponse(SessionWindow, result => {
                Log.Info("User cancelled webauthn request");
                if (result == (long)NSAlertButtonReturn.First)
                {
                    if (_cancelRequest != null)
                    {
                        _cancelRequest();
                    }
                }
            });
            _presentedAlert = _credentialAlert;

        }

        /// <summary>
        /// Completes the current webauthn regsitration/verificaiton request that is in progress and hides the overlay, and closes
        /// the current dialog box
        /// </summary>
        public void CompleteRequest()
        {
            // Completing a request does the same as closing the dialog: it hides the overlay and
            // ends the current sheet.
            this.CloseDialog();
        }

        /// <summary>
        /// The dialog is closed before the cancel handler runs, so the sheet and overlay are gone
        /// by the time the handler executes.
        /// </summary>
        public void CancelOperation()
        {
            //close the dialog that is currently open and trigger a cancel operation request
            CloseDialog();
            
            if (_cancelRequest != null)
            {
                _cancelRequest();
            }
            
        }

        /// <summary>
        /// Used to close any dialog that is currently open and hide the overlay 
        /// </summary>
        public void CloseDialog()
        {
            // Hiding the overlay is skipped when no handler is set. EndSheet then closes the most
            // recently begun sheet, and it does this even if that sheet already closed on a button
            // press.
            _hideOverlay?.Invoke();

            if (_presentedAlert != null)
                NSApplication.SharedApplication.EndSheet(_presentedAlert.Window);
        }
           
      
    }

}
