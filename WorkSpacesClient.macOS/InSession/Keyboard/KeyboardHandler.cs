/*
 * Translates macOS keyboard events into key-down and key-up calls on a keyboard sync handler, and
 * tracks the eight side-specific Alt, Shift, Command and Control keys itself. KeyDown and KeyUp
 * forward ordinary keys with the event's modifier flags. Control or Command plus Option, together
 * with Return or F12, is consumed here to toggle full screen or to disconnect. FlagsChanged turns
 * modifier flag changes into explicit press and release calls, first remapping Command to Control
 * unless a setting turns that off. A pressed state per modifier makes sure only transitions are
 * sent, and UnpressModifiersOnFocus releases whatever that state still holds.
 */
using System.Collections.Generic;
using AppKit;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using Foundation;
using static WorkSpacesClient.macOS.InSession.Keyboard.MacOSKeyboardMap;

namespace WorkSpacesClient.macOS.InSession.Keyboard
{
    public class KeyboardHandler
    {
        /// <summary>
        /// Suite name and key of the user defaults entry that IsOldCmdToCtrlEnabled reads while the
        /// key settings are at their defaults.
        /// </summary>
        public const string QtClientUserDefaultsDomain = "com.amazon.Amazon WorkSpaces Client";
        public const string QtClientUserDefaultsKeyMapCmdToCtrl = "remap_cmd_to_ctrl";

        /// <summary>
        /// Each record pairs a modifier-flag mask with the key code to send and remembers whether a
        /// press was last sent; all start released. FlagsChanged and UnpressModifiersOnFocus must
        /// update IsPressed whenever they send, or later transitions are missed.
        /// </summary>
        private readonly ModifierKeyState _leftAltDown = new ModifierKeyState(FlagMasks.LeftAlt, MacKeyCodes.LeftAlt, "Left Alt", false);
        private readonly ModifierKeyState _rightAltDown = new ModifierKeyState(FlagMasks.RightAlt, MacKeyCodes.RightOption, "Right Alt", false);
        private readonly ModifierKeyState _leftShiftDown = new ModifierKeyState(FlagMasks.LeftShift, MacKeyCodes.Shift, "Left Shift", false);
        private readonly ModifierKeyState _rightShiftDown = new ModifierKeyState(FlagMasks.RightShift, MacKeyCodes.RightShift, "Right Shift", false);
        private readonly ModifierKeyState _leftCommandDown = new ModifierKeyState(FlagMasks.LeftCommand, MacKeyCodes.Command, "Left Command", false);
        private readonly ModifierKeyState _rightCommandDown = new ModifierKeyState(FlagMasks.RightCommand, MacKeyCodes.RightCommand, "Right Command", false);
        private readonly ModifierKeyState _leftControlDown = new ModifierKeyState(FlagMasks.LeftControl, MacKeyCodes.LeftControl, "Left Control", false);
        private readonly ModifierKeyState _rightControlDown = new ModifierKeyState(FlagMasks.RightControl, MacKeyCodes.RightControl, "Right Control", false);
        private readonly ModifierKeyState _capsLockOn = new ModifierKeyState(FlagMasks.CapsLock, MacKeyCodes.CapsLock, "Caps Lock", false);

        private IEnumerable<ModifierKeyState> _combinations;
        private IMacOSKeyboardSyncEventHandler _keyboardSyncEventHandler;
        private IToggleFullScreenMenuAction _toggleFullScreenMenuAction;
        private IDisconnectWorkspaceMenuAction _disconnectWorkspaceMenuAction;

        private IMacOsWindowManager _windowManager;

        public KeyboardHandler(IMacOSKeyboardSyncEventHandler keyboardSyncEventHandler, IMacOsWindowManager windowManager)
        {

            // Processing order for both loops: Alt, Shift, Command, then Control, left before
            // right; Caps Lock is not in this list.
            _combinations = new List<ModifierKeyState>
            {
                _leftAltDown, _rightAltDown,
                _leftShiftDown, _rightShiftDown,
                _leftCommandDown, _rightCommandDown,
                _leftControlDown, _rightControlDown
            };

            _keyboardSyncEventHandler = keyboardSyncEventHandler;
            // Both casts throw InvalidCastException if the window manager does not also implement
            // the full-screen and disconnect action interfaces, so construction fails rather than
            // the first shortcut.
            _toggleFullScreenMenuAction = (IToggleFullScreenMenuAction)windowManager;
            _disconnectWorkspaceMenuAction = (IDisconnectWorkspaceMenuAction)windowManager;
            _windowManager = windowManager;
        }

        public void KeyDown(NSEvent theEvent)
        {
            // Lock keys are resynchronised from the event's flags first, even for shortcuts that
            // are then consumed.
            _keyboardSyncEventHandler.ReSyncLockKeys((ulong)theEvent.ModifierFlags);

            bool handled = false;
            if (ShortcutKeyPrefixPressed(theEvent))
            {
                if (theEvent.KeyCode == MacKeyCodes.Return)
                {
                    _toggleFullScreenMenuAction.ToggleFullScreenMode();
                    handled = true;
                }
                else if (theEvent.KeyCode == MacKeyCodes.F12)
                {
                    _disconnectWorkspaceMenuAction.DisconnectWorkspace();
                    handled = true;
                }
            }

            if (!handled)
            {
                _keyboardSyncEventHandler.SendMacKeyCodeDown(theEvent.KeyCode, (ulong)theEvent.ModifierFlags);
            }
        }

        private bool ShortcutKeyPrefixPressed(NSEvent theEvent)
        {
            var flags = theEvent.ModifierFlags;
            // Option must be held together with Control or Command; Command+Option qualifies,
            // while Command alone or Option alone does not.
            return (flags.HasFlag(NSEventModifierMask.ControlKeyMask) || flags.HasFlag(NSEventModifierMask.CommandKeyMask)) && flags.HasFlag(NSEventModifierMask.AlternateKeyMask);
        }

        public void KeyUp(NSEvent theEvent)
        {
            // Every key up is forwarded, including Return or F12 whose key down KeyDown consumed
            // as a shortcut.
            _keyboardSyncEventHandler.SendMacKeyCodeUp(theEvent.KeyCode, (ulong)theEvent.ModifierFlags);
        }

        public void UnpressModifiersOnFocus()
        {
            // Sends a release with zero flags for each tracked modifier still marked pressed and
            // clears the mark, so a later FlagsChanged that sees the key held sends a fresh press.
            foreach (var combination in _combinations)
            {
                if (combination.IsPressed)
                {
                    Log.Debug($"Key {combination.Description} Pressed, [{combination.Mask:X}]");

                    _keyboardSyncEventHandler.SendMacKeyCodeUp(combination.KeyCode, 0);
                    combination.IsPressed = false;
                }
            }
        }

        public void FlagsChanged(ulong flagModifier)
        {
            // Remapping comes first so that both the loop and the final lock-key resync see
            // Command reported as Control.
            var effectiveFlagMask = GetEffectiveFlagMask(flagModifier);
            foreach (var combination in _combinations)
            {
                // A modifier counts as held only when every bit of its mask is set, and a call is
                // made only when that differs from IsPressed, so repeated flag events with the
                // same modifiers send nothing.
                if ((effectiveFlagMask & combination.Mask) == combination.Mask)
                {
                    if (!combination.IsPressed)
                    {
                        _keyboardSyncEventHandler.SendMacKeyCodeDown(combination.KeyCode, 0);
                        combination.IsPressed = true;
                    }
                }
                else
                {
                    if (combination.IsPressed)
                    {
                        _keyboardSyncEventHandler.SendMacKeyCodeUp(combination.KeyCode, 0);
                        combination.IsPressed = false;
                    }
                }
            }

            _keyboardSyncEventHandler.ReSyncLockKeys(effectiveFlagMask);
        }

        private bool IsCmdToCtrlEnabled()
        {
            // No stored choice means remapping is on.
            if (!_windowManager.Settings.CmdToCtrlEnabled.HasValue)
            {
                return true;
            }

            return _windowManager.Settings.CmdToCtrlEnabled.Value;
        }

        private bool IsOldCmdToCtrlEnabled()
        {
            // A new user defaults object is opened on every call, and that happens on each
            // FlagsChanged while key settings are default. A missing key means on; otherwise only
            // the integer 1 enables remapping.
            var userDefaults = new NSUserDefaults(QtClientUserDefaultsDomain, NSUserDefaultsType.SuiteName);
            if (userDefaults.ValueForKey(new NSString(QtClientUserDefaultsKeyMapCmdToCtrl)) == null)
            {
                return true;
            }

            return userDefaults.IntForKey(QtClientUserDefaultsKeyMapCmdToCtrl) == 1;
        }

        public void SendCtrlAltDelete()
        {
            // Presses Alt, Control and Forward Delete, then releases them in the same order, all
            // with zero flags and without touching the tracked IsPressed states.
            _keyboardSyncEventHandler.SendMacKeyCodeDown(MacKeyCodes.LeftAlt, 0);
            _keyboardSyncEventHandler.SendMacKeyCodeDown(MacKeyCodes.LeftControl, 0);
            _keyboardSyncEventHandler.SendMacKeyCodeDown(MacKeyCodes.ForwardDelete, 0);
            _keyboardSyncEventHandler.SendMacKeyCodeUp(MacKeyCodes.LeftAlt, 0);
            _keyboardSyncEventHandler.SendMacKeyCodeUp(MacKeyCodes.LeftControl, 0);
            _keyboardSyncEventHandler.SendMacKeyCodeUp(MacKeyCodes.ForwardDelete, 0);
        }

        private ulong GetEffectiveFlagMask(ulong flagMask)
        {
            // Remapping is skipped when the applicable setting is off: the settings value once key
            // settings have been changed, or the user defaults entry while they are default.
            if ((!_windowManager.Settings.IsKeySettingsDefault && !IsCmdToCtrlEnabled()) ||
                (_windowManager.Settings.IsKeySettingsDefault && !IsOldCmdToCtrlEnabled()))
            {
                return flagMask;
            }

            // Example: with only Left Command held, its bits are cleared and Left Control's are
            // set, so FlagsChanged sends a Left Control press. Left and right are remapped
            // independently.
            if ((flagMask & FlagMasks.LeftCommand) == FlagMasks.LeftCommand)
            {
                flagMask &= ~FlagMasks.LeftCommand;
                flagMask |= FlagMasks.LeftControl;
            }

            if ((flagMask & FlagMasks.RightCommand) == FlagMasks.RightCommand)
            {
                flagMask &= ~FlagMasks.RightCommand;
                flagMask |= FlagMasks.RightControl;
                return flagMask;
            }

            return flagMask;
        }

        /// <summary>
        /// Mutable per-modifier record; Description only feeds the debug log in
        /// UnpressModifiersOnFocus.
        /// </summary>
        private class ModifierKeyState
        {
            public ModifierKeyState(ulong mask, ushort keyCode, string description, bool isPressed)
            {
                Mask = mask;
                KeyCode = keyCode;
                Description = description;
                IsPressed = isPressed;
            }

            public ulong Mask { get; }

            public ushort KeyCode { get; }

            public string Description { get; }

            public bool IsPressed { get; set; }
        }
    }
}
