/*
 * Adds to the base presenter input the call the view makes to apply the user's device choices.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public interface IDesktopDeviceRedirectionPresenterInput : IPresenterInputBase
    {
        void UpdateDevicesState(List<DeviceRedirectionDTO> deviceList, bool rememberDevicesState);
    }
}
