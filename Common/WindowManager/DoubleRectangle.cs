/*
 * Window bounds held as doubles. ToRectangle casts each value, which truncates toward zero: 10.7
 * becomes 10 and -0.5 becomes 0, and a width of 99.9 becomes 99.
 */
using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    public class DoubleRectangle
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _width;
        private readonly double _height;

        public DoubleRectangle(double x, double y, double width, double height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public Rectangle ToRectangle()
        {
            return new Rectangle((int)_x, (int)_y, (int)_width, (int)_height);
        }
    }
}
