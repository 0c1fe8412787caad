/*
 * Reads the native structs passed to PCoIP cursor callbacks and turns them into managed cursor
 * shape, visibility and position values; each pointer must point to a struct of the matching
 * layout.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public static class PCoIPCursorCallbackMapper
    {
        public static ShapeData MapPointerToShapeData(IntPtr data)
        {
            var shape = Marshal.PtrToStructure<sPCOIP_CLIENT_CURSOR_SHAPE>(data);
            // The pixel bytes are copied into a managed array, so ShapeData stays valid after the
            // callback returns; a null data pointer gives data_size zero bytes.
            var bytes = new byte[shape.data_size];
            if (shape.data != IntPtr.Zero)
            {
                Marshal.Copy(shape.data, bytes, 0, bytes.Length);
            }
            // Any cursor type other than color is reported as monochrome.
            return new ShapeData
            {
                ShapeDataType = shape.type == PCoIPClientCursorType.PCOIP_CLIENT_CURSOR_TYPE_COLOR ? ShapeDataType.ColorCursor : ShapeDataType.MonochromeCursor,
                Width = shape.width,
                Height = shape.height,
                HotX = shape.hot_x,
                HotY = shape.hot_y,
                AndDepth = shape.and_depth,
                Data = bytes
            };
        }

        public static bool MapPointerToVisibility(IntPtr data) => Marshal.PtrToStructure<sPCOIP_CLIENT_CURSOR_VISIBILITY>(data).visible != 0;

        public static Point MapPointerToCursorLocation(IntPtr data)
        {
            var location = Marshal.PtrToStructure<sPCOIP_CLIENT_CURSOR_LOCATION>(data);
            return new Point(location.x, location.y);
        }
    }
}
