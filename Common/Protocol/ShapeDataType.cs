/*
 * Selects how ShapeData.IsValid sizes the cursor bytes.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public enum ShapeDataType
    {
        MonochromeCursor,
        ColorCursor
    }
}
