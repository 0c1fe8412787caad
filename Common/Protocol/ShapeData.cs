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

        public bool IsValid()
        {
            throw new NotImplementedException();
        }

        public void LogCursor()
        {
            throw new NotImplementedException();
        }

        public void LogCursorSummary()
        {
            throw new NotImplementedException();
        }
    }
}
