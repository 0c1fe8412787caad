using System.Drawing;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public static class PCoIPCursorCallbackMapper
    {
        public static ShapeData MapPointerToShapeData(IntPtr data) => throw new NotImplementedException();

        public static bool MapPointerToVisibility(IntPtr data) => throw new NotImplementedException();

        public static Point MapPointerToCursorLocation(IntPtr data) => throw new NotImplementedException();
    }
}
