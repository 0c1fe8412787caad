using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.MenuUseCase;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public class DesktopDeviceRedirectionPresenter : PresenterBase<IDesktopDeviceRedirectionPresenterOutput>, IDesktopDeviceRedirectionPresenterInput
    {
        public void Initialize(ActionContext actionContext)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public void UpdateDevicesState(List<DeviceRedirectionDTO> deviceList, bool rememberDevicesState)
        {
            throw new NotImplementedException();
        }
    }
}
