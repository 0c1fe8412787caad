// Stand-in for Apple's CoreGraphics binding (.NET for macOS): only the members this project calls.
using System.Runtime.InteropServices;

namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(NFloat x, NFloat y)
        {
            X = x;
            Y = y;
        }

        public CGPoint(double x, double y) : this((NFloat)x, (NFloat)y)
        {
        }

        public NFloat X { get; }
        public NFloat Y { get; }

        public override string ToString() => $"{{X={X}, Y={Y}}}";
    }

    public struct CGSize
    {
        public CGSize(NFloat width, NFloat height)
        {
            Width = width;
            Height = height;
        }

        public CGSize(double width, double height) : this((NFloat)width, (NFloat)height)
        {
        }

        public NFloat Width { get; }
        public NFloat Height { get; }

        public override string ToString() => $"{{Width={Width}, Height={Height}}}";
    }

    public struct CGRect : IEquatable<CGRect>
    {
        public CGRect(NFloat x, NFloat y, NFloat width, NFloat height)
        {
            Location = new CGPoint(x, y);
            Size = new CGSize(width, height);
        }

        public CGRect(CGPoint location, CGSize size)
        {
            Location = location;
            Size = size;
        }

        public CGPoint Location { get; }
        public CGSize Size { get; }
        public NFloat X => Location.X;
        public NFloat Y => Location.Y;
        public NFloat Width => Size.Width;
        public NFloat Height => Size.Height;
        public NFloat Left => X;
        public NFloat Top => Y;

        public NFloat GetMidX() => X + Width / 2;
        public NFloat GetMidY() => Y + Height / 2;

        public bool Equals(CGRect other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
        public override bool Equals(object obj) => obj is CGRect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
        public static bool operator ==(CGRect a, CGRect b) => a.Equals(b);
        public static bool operator !=(CGRect a, CGRect b) => !a.Equals(b);

        // LocalScreen.Bounds (System.Drawing) and view bounds meet in one conditional in InSessionWindowController.
        public static implicit operator CGRect(System.Drawing.Rectangle r) => new CGRect(r.X, r.Y, r.Width, r.Height);

        public override string ToString() => $"{{X={X}, Y={Y}, Width={Width}, Height={Height}}}";
    }

    public class CGColor : IDisposable
    {
        /// <summary>
        /// The components are dropped, so the color keeps no value that could be read back.
        /// </summary>
        public CGColor(NFloat red, NFloat green, NFloat blue)
        {
        }

        public void Dispose()
        {
        }
    }

    public class CGColorSpace : IDisposable
    {
        public static CGColorSpace CreateDeviceRGB() => new CGColorSpace();

        public void Dispose()
        {
        }
    }

    public class CGDataProvider : IDisposable
    {
        public CGDataProvider(byte[] buffer)
        {
        }

        public void Dispose()
        {
        }
    }

    [Flags]
    public enum CGBitmapFlags : uint
    {
        First = 4,
        ByteOrder32Little = 2 << 12
    }

    public enum CGColorRenderingIntent
    {
        Default
    }

    public class CGContext
    {
        internal CGContext()
        {
        }

        /// <summary>
        /// Draws nothing, unlike CoreGraphics, which renders the image into the given rectangle of
        /// the context.
        /// </summary>
        public void DrawImage(CGRect rect, CGImage image)
        {
        }
    }

    public class CGImage : IDisposable
    {
        /// <summary>
        /// Only the width and height are kept; the buffer, pixel layout, color space and the other
        /// arguments are ignored, so the image holds no pixels.
        /// </summary>
        public CGImage(int width, int height, int bitsPerComponent, int bitsPerPixel, int bytesPerRow, CGColorSpace colorSpace,
            CGBitmapFlags bitmapFlags, CGDataProvider provider, NFloat[] decode, bool shouldInterpolate, CGColorRenderingIntent intent)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public void Dispose()
        {
        }
    }
}
