/*
 * Sits in front of a key-event handler and keeps lock-key state in step between the local keyboard
 * and the states the lock-key sync adapter reports. While its tracked NumLock is off it rewrites
 * keypad codes to their NumLockOff variants, and it toggles its CapsLock and NumLock state when
 * those keys go down. On focus it releases every modifier and resyncs. Reported updates are moved
 * to the main thread before being resynced.
 */
using System;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.macOS.InSession.Keyboard {
	public class MacOSKeyboardSyncHandler : IMacOSKeyboardSyncEventHandler {
		private readonly IMacOSKeyboardEventHandler _keyboardEventHandler;
		private LockKeyStates _lockKeyStates;
		private readonly IKeyboardLockKeySyncAdapter _keyboardLockKeySyncAdapter;
		private readonly IMainThread _mainThread;
		private readonly FocusEvent _focusEvent;
		public MacOSKeyboardSyncHandler(IMacOSKeyboardEventHandler keyboardEventHandler, 
			IKeyboardLockKeySyncAdapter keyboardLockKeySyncAdapter,
			IMainThread mainThread, FocusEvent focusEvent) {
			_keyboardEventHandler = keyboardEventHandler;
			_keyboardLockKeySyncAdapter = keyboardLockKeySyncAdapter;
			_mainThread = mainThread;
			_focusEvent = focusEvent;
			_keyboardLockKeySyncAdapter.SetKeyboardStateUpdatedCallback(WorkspaceLockKeysUpdated);
			_lockKeyStates = new LockKeyStates();
			_focusEvent.GotFocus += FocusEvent_GotFocus;
		}

		private void FocusEvent_GotFocus(object sender, EventArgs e) {
			Log.Debug("Got focus for key sync");
			ResetModifierKeys();
			ReSyncLockKeys((ulong)AppKit.NSEvent.CurrentModifierFlags);
		}

		private void WorkspaceLockKeysUpdated(LockKeyStates obj) {
			// Moves the update onto the main thread, so the state change and the read of
			// CurrentModifierFlags happen there whichever thread the callback came on.
			_mainThread.ExecuteOnMainThread(() => WorkspaceLockKeysUpdatedInternal(obj));
		}

		private void WorkspaceLockKeysUpdatedInternal(LockKeyStates obj) {
			// Takes the reported states as the baseline, so the resync below compares against them
			// and changes only CapsLock, which it reads from the local modifier flags.
			_lockKeyStates = obj;
			ReSyncLockKeys((ulong)AppKit.NSEvent.CurrentModifierFlags);
		}
		
		public void SendMacKeyCodeDown(ushort keycode, ulong flagModifier) {
			keycode = RemapNumLockKeys(keycode);
			_keyboardEventHandler.SendMacKeyCodeDown(keycode, flagModifier);
			// Toggled after forwarding, so this key's own remap used the old state; a NumLock
			// press flips the state that RemapNumLockKeys checks on the next keypad key.
			if (keycode == MacOSKeyboardMap.MacKeyCodes.CapsLock) {
				_lockKeyStates.CapsLock = !_lockKeyStates.CapsLock;
			}

			if (keycode == MacOSKeyboardMap.MacKeyCodes.NumLock) {
				_lockKeyStates.NumLock = !_lockKeyStates.NumLock;
			}
		}

		public void SendMacKeyCodeUp(ushort keycode, ulong flagModifier) {
			keycode = RemapNumLockKeys(keycode);
			_keyboardEventHandler.SendMacKeyCodeUp(keycode, flagModifier);
		}

		/// <summary>
		/// Example: with NumLock off, Keypad8 (0x5B) becomes Keypad8NumLockOff (0x15B), which the
		/// map sends as Up (0x48) without the extended flag. With NumLock on, codes pass through
		/// unchanged.
		/// </summary>
		private ushort RemapNumLockKeys(ushort keycode) {
			if (_lockKeyStates.NumLock) {
				return keycode;
			}

			switch (keycode) {
				case MacOSKeyboardMap.MacKeyCodes.Keypad0:
					return MacOSKeyboardMap.MacKeyCodes.Keypad0NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad1:
					return MacOSKeyboardMap.MacKeyCodes.Keypad1NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad2:
					return MacOSKeyboardMap.MacKeyCodes.Keypad2NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad3:
					return MacOSKeyboardMap.MacKeyCodes.Keypad3NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad4:
					return MacOSKeyboardMap.MacKeyCodes.Keypad4NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad5:
					return MacOSKeyboardMap.MacKeyCodes.Keypad5NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad6:
					return MacOSKeyboardMap.MacKeyCodes.Keypad6NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad7:
					return MacOSKeyboardMap.MacKeyCodes.Keypad7NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad8:
					return MacOSKeyboardMap.MacKeyCodes.Keypad8NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.Keypad9:
					return MacOSKeyboardMap.MacKeyCodes.Keypad9NumLockOff;
				case MacOSKeyboardMap.MacKeyCodes.KeypadPeriod:
					return MacOSKeyboardMap.MacKeyCodes.KeypadPeriodNumLockOff;
				default:
					return keycode;
			}
		}

		/// <summary>
		/// Sends a key-up for each of the eight modifier keys with zero flags, without checking
		/// whether they are down.
		/// </summary>
		private void ResetModifierKeys() {
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.Option, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.Control, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.Shift, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.Command, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.RightOption, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.RightControl, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.RightShift, 0);
			_keyboardEventHandler.SendMacKeyCodeUp(MacOSKeyboardMap.MacKeyCodes.RightCommand, 0);
		}

		/// <summary>
		/// Example: if the flags have the CapsLock mask set while the tracked CapsLock is false,
		/// the new state has CapsLock true. The adapter receives the new and old states, and the
		/// new one is then kept.
		/// </summary>
		public void ReSyncLockKeys(ulong modifierFlags) {
			var lockKeyStates = new LockKeyStates {
				CapsLock = (modifierFlags & FlagMasks.CapsLock) == FlagMasks.CapsLock,
				Kana = _lockKeyStates.Kana,
				NumLock = _lockKeyStates.NumLock,
				ScrollLock = _lockKeyStates.ScrollLock
			};
			_keyboardLockKeySyncAdapter.SyncLockKeys(lockKeyStates, _lockKeyStates);
			_lockKeyStates = lockKeyStates;
		}

		/// <summary>
		/// Only a MacOSScanCodeKeyboardHandler, or a subclass of it, gets its adapter cleaned up;
		/// for any other handler the cast yields null and the call is skipped.
		/// </summary>
		public void Dispose() {
			(_keyboardEventHandler as MacOSScanCodeKeyboardHandler)?.CleanUpKeyboardAdapter();
			_focusEvent.GotFocus -= FocusEvent_GotFocus;
		}
	}
}
