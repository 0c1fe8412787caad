/*
 * A local monitor as the platform reports it: bounds, index, primary flag and rotation, all fixed
 * at construction.
 */
using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    public class LocalScreen
    {
        public LocalScreen(Rectangle bounds, int index, bool isPrimary, ScreenRotation rotation)
        {
            Bounds = bounds;
            Index = index;
            IsPrimary = isPrimary;
            Rotation = rotation;
        }

        public Rectangle Bounds { get; }

        public int Index { get; }

        public bool IsPrimary { get; }

        public ScreenRotation Rotation { get; }
    }
}
