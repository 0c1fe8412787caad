using AppKit;
using CoreGraphics;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Mouse;
using WorkSpacesClient.macOS.InSession.Webauthn;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.macOS.InSession;

/// <summary>
/// Window management for the macOS client. It adds cursor, in-session input setup and WebAuthn
/// dialogs to the shared IWindowManager, IMainThread and IAppState contracts.
/// </summary>
public interface IMacOsWindowManager : IWindowManager, IMainThread, IAppState
{
    /// <summary>
    /// Hides the cursor only when the implementation's own conditions call for it. Calling it
    /// otherwise has no required effect.
    /// </summary>
    void HideCursorIfNeeded();

    /// <summary>
    /// Shows a view controller for the phase before a session starts.
    /// </summary>
    void PresentPreSessionViewController(NSViewController controller);

    /// <summary>
    /// Sets up the in-session environment with the specified keyboard manager and mouse event handler.
    /// </summary>
    /// <param name="keyboardManager">The keyboard manager used to handle keyboard events during the session.</param>
    /// <param name="mouseEventHandler">The mouse event handler used to process mouse events during the session.</param>
    /// <param name="topologyChangedAdapter">The topology changed adapter that supports mouse jiggling.</param>
    /// <param name="keyboardLockKeySyncAdapter">The adapter used to sync lock keys.</param>
    void SetupInsession(
        KeyboardHandler keyboardManager,
        MouseEventHandler mouseEventHandler,
        TopologyChangedHandler topologyChangedAdapter,
        IMacOSKeyboardSyncEventHandler keyboardLockKeySyncAdapter);

    /// <summary>
    /// Gets the settings interactor used for accessing application settings.
    /// </summary>
    ISettingsInteractor Settings { get; }

    /// <summary>
    /// Gets or sets a value indicating whether in-session keyboard handling is enabled.
    /// </summary>
    bool InSessionKeyboardHandlingEnabled { get; set; }

    /// <summary>
    /// Sets the current cursor image.
    /// </summary>
    void SetCursor(CGImage cgImage, int width, int height, uint hotX, uint hotY);

    /// <summary>
    /// Sets the current cursor image.
    /// </summary>
    void SetCursor(NSCursor cursor);

    /// <summary>
    /// Sets the default system cursor.
    /// </summary>
    void SetDefaultCursor();

    /// <summary>
    /// Updates window mode settings based on user preferences.
    /// </summary>
    void UpdateWindowModeSettings();

    /// <summary>
    /// Updates settings to enable or disable fullscreen results on the currently active window.
    /// </summary>
    void UpdateSingleFullScreenModeSettings();

    /// <summary>
    /// Performs minimal setup specifically for auto-reconnect scenarios.
    /// Assigns keyboard and mouse event handlers without full insession configuration.
    /// Used when auto-reconnect occurs before the in-session window and containerization is ready.
    /// </summary>
    /// <param name="keyboardManager">The keyboard manager to handle keyboard events during auto-reconnect.</param>
    /// <param name="mouseEventHandler">The mouse event handler to handle mouse events during auto-reconnect.</param>
    /// <param name="topologyHandler">
    /// The topology handler to handle topology-related events and mouse jiggling during auto-reconnect.
    /// </param>
    /// <param name="keyboardSyncHandler">
    /// The keyboard sync handler to handle keyboard lock key sync events during auto-reconnect.
    /// </param>
    void SetupInsessionForAutoReconnect(
        KeyboardHandler keyboardManager,
        MouseEventHandler mouseEventHandler,
        TopologyChangedHandler topologyHandler,
        MacOSKeyboardSyncHandler keyboardSyncHandler);

    /// <summary>
    /// Returns the content view for the streaming UI at the specified index.
    /// </summary>
    NSView GetContentViewAt(int index);

    /// <summary>
    /// Provides Webauthn action handlers for the corresponding Webauthn events.
    /// </summary>
    /// <param name="pinHandler">Handles the Webauthn action for providing a PIN.</param>
    /// <param name="confirmationHandler">Handles the Webauthn action for confirmation to continue Webauthn authentication.</param>
    /// <param name="setCredentialHandler">Handles the Webauthn action for selecting a Webauthn credential to continue Webauthn authentication.</param>
    /// <param name="cancelRequestHandler">Handles the Webauthn action for cancelling a Webauthn request.</param>
    void SetWebauthnHandlers(
        Action<string> pinHandler,
        Action confirmationHandler,
        Action<int> setCredentialHandler,
        Action cancelRequestHandler);

    /// <summary>
    /// Show a dialog window notifying users to touch their authenticator (i.e. security key).
    /// </summary>
    /// <param name="touchRequestType">Specific Type of touch request.</param>
    /// <param name="relayingParty">The website or service requesting authentication.</param>
    void ShowWebauthnTouchRequestDialog(TouchRequestType touchRequestType, string relayingParty);

    /// <summary>
    /// Shows a dialog prompting user to enter a PIN.
    /// </summary>
    /// <param name="retry">Indicates whether this is a retry request dialog.</param>
    /// <param name="attemptsRemaining">Indicates how many attempts remains.</param>
    void ShowWebauthnPinRequestDialog(bool retry, ulong attemptsRemaining);

    /// <summary>
    /// Shows a dialog prompting user to create a new PIN associated with the authenticator.
    /// </summary>
    void ShowWebauthnPinSetupDialog();

    /// <summary>
    /// Shows an alert prompting user to confirm the Webauthn authentication.
    /// </summary>
    /// <param name="username">The name of the logged-in WorkSpace user.</param>
    /// <param name="relayingParty">The website or service requesting authentication.</param>
    void ShowWebauthnConfirmationRequestDialog(string username, string relayingParty);

    /// <summary>
    /// Shows a dialog prompting user to select a Webauthn credential.
    /// </summary>
    /// <param name="userProfiles">List of display Names of the user credentials.</param>
    /// <param name="relayingParty">The website or service requesting authentication.</param>
    void ShowWebauthnCredentialSelectionDialog(string[] userProfiles, string relayingParty);

    /// <summary>
    /// Completes the Webauthn authentication operation and resets state.
    /// </summary>
    void WebauthnCompleteOperation();
}
