/*
 * An immutable window rectangle together with whether the window was maximized.
 */
using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    public class WindowPosition
    {
        public WindowPosition(Rectangle position, bool isMaximized)
        {
            Position = position;
            IsMaximized = isMaximized;
        }

        public Rectangle Position { get; }

        public bool IsMaximized { get; }
    }
}
