/*
 * For the British input method, swaps the Tilde (0x29) and EuBackslash (0x56) scan codes in both
 * directions and returns every other code unchanged, ignoring the modifier flags.
 */
namespace WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys
{
    public class UKKeyHandler : IKeyHandler
    {
        public UKKeyHandler()
        {
            InputMethods.Add("com.apple.keylayout.British");
        }

        public override uint RemapWindowsLayoutKey(uint windowsScanCode, ulong flagModifier)
        {
            if (windowsScanCode == MacOSKeyboardMap.WindowsScanCodes.Tilde)
            {
                return MacOSKeyboardMap.WindowsScanCodes.EuBackslash;
            }

            if (windowsScanCode == MacOSKeyboardMap.WindowsScanCodes.EuBackslash)
            {
                return MacOSKeyboardMap.WindowsScanCodes.Tilde;
            }
            return windowsScanCode;
        }
    }
}
