/*
 * Contract for sending mouse events: each call carries x and y, an agentPerceivedRect rectangle
 * and the MouseAdapter pressed-button state, and button events also name which button changed.
 */
using System.Drawing;

namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IMouseEventProtocolAdapter
    {
        void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged);

        void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState);
    }
}
