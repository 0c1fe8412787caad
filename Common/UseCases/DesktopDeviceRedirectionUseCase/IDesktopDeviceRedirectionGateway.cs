/*
 * Abstracts the platform side of device redirection: listing devices, applying the chosen
 * redirection, and checking for or running the USB driver install.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public interface IDesktopDeviceRedirectionGateway
    {
        Task<List<DeviceRedirectionDTO>> GetDevices();

        Task<List<DeviceRedirectionDTO>> GetConnectedUSBDevicesAsync();

        Task UpdateUSBDevicesStatus(List<DeviceRedirectionDTO> deviceList, bool rememberDevicesState = false);

        bool CanInstallUsbDriver();

        bool CanUpdateUsbDriver();

        Task<bool> InstallUsbDriver();
    }
}
