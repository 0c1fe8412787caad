/*
 * Declares an empty interface; implementers need provide no members.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public interface IUsbDevicesWatcher
    {
    }
}
