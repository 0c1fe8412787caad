/*
 * Converts a PCoIP keyboard state in two steps, from pointer to native struct and from struct to
 * LockKeyStates, where any nonzero field means that lock is on.
 */
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public static class PcoipKeyboardStateMapper
    {
        /// <summary>
        /// The pointer must point to a sPCOIP_CLIENT_KEYBOARD_STATE.
        /// </summary>
        public static sPCOIP_CLIENT_KEYBOARD_STATE MapFrom(IntPtr keyboardState) => Marshal.PtrToStructure<sPCOIP_CLIENT_KEYBOARD_STATE>(keyboardState);

        public static LockKeyStates MapFrom(sPCOIP_CLIENT_KEYBOARD_STATE keyboardState) => new LockKeyStates
        {
            CapsLock = keyboardState.caps_lock != 0,
            NumLock = keyboardState.num_lock != 0,
            ScrollLock = keyboardState.scroll_lock != 0,
            Kana = keyboardState.kana_lock != 0
        };
    }
}
