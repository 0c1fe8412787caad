/*
 * Turns Mac key events into scan-code events for the protocol adapter. Each key code found in
 * MacOSKeyboardMap is translated, passed with the modifier flags through
 * WindowsKeyboardAdapter.RemapWindowsLayoutKey, and sent with the extended flag from IsExtended;
 * unmapped codes are logged and dropped. The subclass sends the keyboard layout before every
 * key-down.
 */
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys;

namespace WorkSpacesClient.macOS.InSession.Keyboard {
	public class MacOSScanCodeKeyboardHandler : IMacOSKeyboardEventHandler {
		protected IKeyboardEventProtocolAdapter _keyboardEventProtocolAdapter;
		private WindowsKeyboardAdapter _windowsKeyboardAdapter;
		// The scan code each held key went down with: its key-up sends the same one whatever the modifiers are by then.
		private readonly Dictionary<ushort, uint> _pressedScanCodes = new Dictionary<ushort, uint>();

		public MacOSScanCodeKeyboardHandler(IKeyboardEventProtocolAdapter keyboardEventProtocolAdapter) {
			_keyboardEventProtocolAdapter = keyboardEventProtocolAdapter;
			_windowsKeyboardAdapter = new WindowsKeyboardAdapter();
		}

		public virtual void SendMacKeyCodeDown(ushort keycode, ulong flagModifier) {
			if (!MacOSKeyboardMap.Exists(keycode)) {
				Log.Debug($"Keycode not exist: {keycode}");
				return;
			}

			var scancode = MacOSKeyboardMap.Get(keycode);
			scancode = _windowsKeyboardAdapter.RemapWindowsLayoutKey(scancode, flagModifier);
			_pressedScanCodes[keycode] = scancode;
			var extended = MacOSKeyboardMap.IsExtended(keycode);
			_keyboardEventProtocolAdapter.ScanCodeDown(scancode, extended);
		}

		public void SendMacKeyCodeUp(ushort keycode, ulong flagModifier) {
			if (!MacOSKeyboardMap.Exists(keycode)) {
				Log.Debug($"Keycode not exist: {keycode}");
				return;
			}

			var scancode = MacOSKeyboardMap.Get(keycode);
			// A key-up reuses the scan code recorded at its key-down and removes that record. Only
			// a key-up with no recorded key-down, such as a modifier release sent without a prior
			// press, is remapped with the flags given now.
			scancode = _pressedScanCodes.Remove(keycode, out var pressedScanCode) ? pressedScanCode : _windowsKeyboardAdapter.RemapWindowsLayoutKey(scancode, flagModifier);
			var extended = MacOSKeyboardMap.IsExtended(keycode);
			_keyboardEventProtocolAdapter.ScanCodeUp(scancode, extended);
		}

		public void CleanUpKeyboardAdapter() {
			_windowsKeyboardAdapter?.Dispose();
		}
	}

	public class MacOSWspScanCodeKeyboardHandler : MacOSScanCodeKeyboardHandler {
		private IKeyLayoutSyncAdapter _layoutSyncAdapter;
		public MacOSWspScanCodeKeyboardHandler(IKeyboardEventProtocolAdapter keyboardEventProtocolAdapter, IKeyLayoutSyncAdapter layoutSyncAdapter) : base(keyboardEventProtocolAdapter) {
			_layoutSyncAdapter = layoutSyncAdapter;
		}

		/// <summary>
		/// Only key-down is overridden: the layout is sent before each press, ahead of its scan
		/// code, while key-up goes straight to the base method.
		/// </summary>
		public override void SendMacKeyCodeDown(ushort keycode, ulong flagModifier) {
			_layoutSyncAdapter.SendLayout(_keyboardEventProtocolAdapter, false);
			base.SendMacKeyCodeDown(keycode, flagModifier);
		}
	}
}
