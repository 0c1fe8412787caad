/*
 * Builds masks for testing single modifier keys in a key event's raw modifier flags. Each
 * side-specific mask joins the device-independent bit for the key with the bit for its left or
 * right physical key, so a flags value holding both bits marks that key on that side.
 */
using AppKit;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using Foundation;

namespace WorkSpacesClient.macOS.InSession.Keyboard
{
    public static class FlagMasks
    {
        // These are per-hid driver masks defined in IOKit/hidsystem/IOLLEvent.h. Keeping 
        // the same naming convention from the SDK as is
        private static readonly ulong NX_ALPHASHIFTMASK = 0x00010000; //caps lock
        /// <summary>
        /// Bits 16 to 24 are the device-independent modifiers; the low bits below identify the
        /// physical key.
        /// </summary>
        private static readonly ulong NX_SHIFTMASK = 0x00020000;
        private static readonly ulong NX_CONTROLMASK = 0x00040000;
        private static readonly ulong NX_ALTERNATEMASK = 0x00080000;
        private static readonly ulong NX_COMMANDMASK = 0x00100000;
        private static readonly ulong NX_NUMERICPADMASK = 0x00200000;
        private static readonly ulong NX_HELPMASK = 0x00400000;
        private static readonly ulong NX_SECONDARYFNMASK = 0x00800000;
        private static readonly ulong NX_ALPHASHIFT_STATELESS_MASK = 0x01000000;

        private static readonly ulong NX_DEVICELCTLKEYMASK = 0x00000001;
        private static readonly ulong NX_DEVICELSHIFTKEYMASK = 0x00000002;
        private static readonly ulong NX_DEVICERSHIFTKEYMASK = 0x00000004;
        private static readonly ulong NX_DEVICELCMDKEYMASK = 0x00000008;
        private static readonly ulong NX_DEVICERCMDKEYMASK = 0x00000010;
        private static readonly ulong NX_DEVICELALTKEYMASK = 0x00000020;
        private static readonly ulong NX_DEVICERALTKEYMASK = 0x00000040;
        private static readonly ulong NX_DEVICE_ALPHASHIFT_STATELESS_MASK = 0x00000080;
        private static readonly ulong NX_DEVICERCTLKEYMASK = 0x00002000;

        /// <summary>
        /// Example: LeftShift is 0x00020000 | 0x00000002 = 0x00020002 and RightShift is 0x00020004;
        /// both share the shift bit and differ only in the device bit.
        /// </summary>
        public static readonly ulong LeftShift = NX_SHIFTMASK | NX_DEVICELSHIFTKEYMASK;
        public static readonly ulong RightShift = NX_SHIFTMASK | NX_DEVICERSHIFTKEYMASK;
        public static readonly ulong LeftAlt = NX_ALTERNATEMASK | NX_DEVICELALTKEYMASK;
        public static readonly ulong RightAlt = NX_ALTERNATEMASK | NX_DEVICERALTKEYMASK;
        public static readonly ulong LeftCommand = NX_COMMANDMASK | NX_DEVICELCMDKEYMASK;
        public static readonly ulong RightCommand = NX_COMMANDMASK | NX_DEVICERCMDKEYMASK;
        public static readonly ulong LeftControl = NX_CONTROLMASK | NX_DEVICELCTLKEYMASK;
        /// <summary>
        /// RightControl combines 0x00040000 with 0x00002000, giving 0x00042000.
        /// </summary>
        public static readonly ulong RightControl = NX_CONTROLMASK | NX_DEVICERCTLKEYMASK;
        /// <summary>
        /// Caps Lock has no left or right form, so only the alpha-shift bit is used.
        /// </summary>
        public static readonly ulong CapsLock = NX_ALPHASHIFTMASK;
    }
}
