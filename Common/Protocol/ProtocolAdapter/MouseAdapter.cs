/*
 * Types shared by the mouse adapters: MouseButtonChanged names what a mouse event reports, and
 * MouseButtonPressedState holds which buttons are held plus wheel change amounts along X and Y,
 * each in a plain and a Precise variant. IMouseEventProtocolAdapter takes both.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public static class MouseAdapter
    {
        public enum MouseButtonChanged
        {
            MouseMove,
            MOUSE_WHEEL,
            LEFT_BUTTON,
            RIGHT_BUTTON,
            MIDDLE_BUTTON
        }

        public class MouseButtonPressedState
        {
            public bool LeftPressed { get; set; }

            public bool MiddlePressed { get; set; }

            public bool RightPressed { get; set; }

            public int MouseWheelChangedX { get; set; }

            public int MouseWheelChangedY { get; set; }

            public int MouseWheelChangedPreciseX { get; set; }

            public int MouseWheelChangedPreciseY { get; set; }
        }
    }
}
