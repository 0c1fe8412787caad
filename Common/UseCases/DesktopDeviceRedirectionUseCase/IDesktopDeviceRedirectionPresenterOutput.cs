/*
 * Lists what the presenter can ask of the device dialog: show the device list, toggle the driver
 * install and update areas, and show errors.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public interface IDesktopDeviceRedirectionPresenterOutput : IPresenterOutputBase
    {
        void ShowErrorWithRetry(string localizedMessage);

        void ShowErrorWithoutRetry(string localizedMessage);

        void SetDeviceList(List<DeviceRedirectionDTO> deviceList);

        void ShowDeviceDriverInstallUi(bool shouldShow);

        void ShowDeviceDriverUpdateUi(bool shouldShow);
    }
}
