using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public static class PcoipKeyboardStateMapper
    {
        public static sPCOIP_CLIENT_KEYBOARD_STATE MapFrom(IntPtr keyboardState) => throw new NotImplementedException();

        public static LockKeyStates MapFrom(sPCOIP_CLIENT_KEYBOARD_STATE keyboardState) => throw new NotImplementedException();
    }
}
