/*
 * Cursor shape with its size, hot spot, AND mask depth and pixel bytes, plus a check that the
 * bytes cover that size and two log helpers.
 */
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Protocol
{
    public class ShapeData
    {
        public ShapeDataType ShapeDataType { get; set; }

        public uint Width { get; set; }

        public uint Height { get; set; }

        public uint HotX { get; set; }

        public uint HotY { get; set; }

        public int AndDepth { get; set; }

        public byte[] Data { get; set; }

        // A monochrome cursor with a 1-bit AND mask holds the mask, then the XOR mask, each row padded to 32 bits;
        // the other cursors hold 32 bits per pixel.
        public bool IsValid()
        {
            // Rejects missing data, a zero size, or a hot spot outside the cursor; with Width 32,
            // a HotX of 32 already fails.
            if (Data == null || Width == 0 || Height == 0 || HotX >= Width || HotY >= Height)
            {
                return false;
            }
            // Monochrome cursors accept only AND depths 1 and 32; color cursors ignore AndDepth.
            if (ShapeDataType == ShapeDataType.MonochromeCursor && AndDepth != 1 && AndDepth != 32)
            {
                return false;
            }
            // Example: a 33x32 monochrome cursor with depth 1 pads each row to (33+31)/32*4 = 8
            // bytes, so it needs 2*32*8 = 512 bytes; a 32x32 color cursor, or a monochrome one
            // with depth 32, needs 4*32*32 = 4096. The 2L and 4L make the product long.
            var size = ShapeDataType == ShapeDataType.MonochromeCursor && AndDepth == 1
                ? 2L * Height * ((Width + 31) / 32 * 4)
                : 4L * Width * Height;
            // Extra trailing bytes pass; only a shortfall fails.
            return Data.Length >= size;
        }

        public void LogCursor()
        {
            // Writes every byte as hex at Verbose level; null data logs as 0 bytes with empty hex.
            Log.Verbose($"Cursor data ({Data?.Length ?? 0} bytes): {Convert.ToHexString(Data ?? Array.Empty<byte>())}");
        }

        public void LogCursorSummary()
        {
            Log.Debug($"Cursor shape {ShapeDataType} {Width}x{Height}, hot spot {HotX},{HotY}, AND depth {AndDepth}, {Data?.Length ?? 0} bytes");
        }
    }
}
