/*
 * An empty class with no members, state or behaviour of its own.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public class UsbDevice
    {
    }
}
