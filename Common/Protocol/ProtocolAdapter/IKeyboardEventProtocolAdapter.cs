/*
 * Contract for sending key presses as scan codes, virtual key codes or Unicode characters, each as
 * paired down and up calls, and for setting the keyboard language.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IKeyboardEventProtocolAdapter
    {
        void ScanCodeDown(uint scancode, bool isExtended);

        void ScanCodeUp(uint scancode, bool isExtended);

        void VirtualKeyCodeDown(int keycode);

        void VirtualKeyCodeUp(int keycode);

        void UnicodeDown(char unicodeCharacter);

        void UnicodeUp(char unicodeCharacter);

        bool SetKeyboardLanguage(string language);
    }
}
