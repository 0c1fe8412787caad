using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;

namespace WorkSpacesClient.macOS
{
    // USB devices are not redirected from this client, so no device is ever watched.
    public class EmptyUsbDevicesWatcher : IUsbDevicesWatcher
    {
    }
}
