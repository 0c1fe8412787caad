/*
 * For German layouts, swaps the Tilde (0x29) and EuBackslash (0x56) scan codes in both directions
 * and turns L into Q when the RightAlt flag is set. Any other scan code is returned unchanged.
 */
namespace WorkSpacesClient.macOS.InSession.Keyboard.WindowsOSKeys
{
    public class DEKeyHandler : IKeyHandler
    {
        public DEKeyHandler()
        {
            InputMethods.Add("com.apple.keylayout.German");
            InputMethods.Add("com.apple.keylayout.German-DIN-2137");
            InputMethods.Add("com.apple.keylayout.ABC-QWERTZ");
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
            
            // Example: L (0x26) with the RightAlt mask in flagModifier returns Q (0x10); L without
            // it is left as is.
            if (windowsScanCode == MacOSKeyboardMap.WindowsScanCodes.L && 
                (flagModifier&FlagMasks.RightAlt) == FlagMasks.RightAlt)
            {
                return MacOSKeyboardMap.WindowsScanCodes.Q;
            }
            return windowsScanCode;
        }
    }
}
