using System.Collections.Generic;
using AppKit;
using Foundation;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys;

/// <summary>
/// Picks a layout-specific key handler from the OS input source and picks again when the user
/// switches keyboard.
/// </summary>
public class WindowsKeyboardAdapter
{
    //A text view to use as a target for inserting key events for InputContext
    private NSTextView _inputLanguageHelperTextView;

    //Active key handler. Null when no handler is found
    private IKeyHandler _currentKeyHandler;

    /// <summary>
    /// A HashSet has no fixed enumeration order, so handlers should not accept the same language.
    /// </summary>
    private HashSet<IKeyHandler> KeyHandlers = new()
    {
        new UKKeyHandler(),
        new DEKeyHandler(),
    };

    public WindowsKeyboardAdapter()
    {
        // Prepare the text view for getting the input language
        _inputLanguageHelperTextView = new NSTextView();
        // Run once here because the notification only fires on later changes.
        SetupKeyHandler();
        // Listen for changes in the keyboard input
        OnKeyboardSelectionDidChangeObserver = NSTextInputContext.Notifications.ObserveKeyboardSelectionDidChange(OnKeyboardSelectionDidChange);
    }

    private void OnKeyboardSelectionDidChange(object sender, NSNotificationEventArgs args)
    {
        SetupKeyHandler();
    }

    private void SetupKeyHandler()
    {
        // Get the input language currently selected in the OS
        var language = _inputLanguageHelperTextView.InputContext?.SelectedKeyboardInputSource;
        Log.Debug("Current keyboard input language " + language);
        // Setup the handler for the detected language
        _currentKeyHandler = null;
        foreach (IKeyHandler keyHandler in KeyHandlers)
            if (keyHandler.CanHandle(language))
            {
                _currentKeyHandler = keyHandler;
                return;
            }
    }

    /// <summary>
    /// Remaps a Windows scan code based on the specified keyboard language.
    /// </summary>
    /// <param name="windowsScanCode">The original Windows scan code.</param>
    /// <param name="flagModifier">The flag modifier associated with the key event.</param>
    /// <returns>The remapped Windows scan code or the original scan code if no remapping is needed.</returns>
    public uint RemapWindowsLayoutKey(uint windowsScanCode, ulong flagModifier)
    {
        // With no handler, scan codes pass through unchanged.
        if (_currentKeyHandler == null)
            return windowsScanCode;
        return _currentKeyHandler.RemapWindowsLayoutKey(windowsScanCode, flagModifier);
    }

    private NSObject OnKeyboardSelectionDidChangeObserver;

    public void DeregisterObserveKeyboardSelectionDidChange()
    {
        if (OnKeyboardSelectionDidChangeObserver != null)
            NSNotificationCenter.DefaultCenter.RemoveObserver(OnKeyboardSelectionDidChangeObserver);
    }

    /// <summary>
    /// Deregister before disposing the token so no keyboard-change callbacks arrive afterwards.
    /// </summary>
    public void Dispose()
    {
        DeregisterObserveKeyboardSelectionDidChange();
        OnKeyboardSelectionDidChangeObserver?.Dispose();
    }
}
