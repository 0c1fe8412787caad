/*
 * Base for layout-specific scan-code remappers: subclasses add input-method identifiers to
 * InputMethods, and CanHandle matches one exactly.
 */
using System.Collections.Generic;

namespace WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys {
	public abstract class IKeyHandler {
		public abstract uint RemapWindowsLayoutKey(uint windowsScanCode, ulong flagModifier);
		
		public bool CanHandle(string inputMethodString) {
			return InputMethods.Contains(inputMethodString);
		}

		protected HashSet<string> InputMethods = new ();
	}
}
