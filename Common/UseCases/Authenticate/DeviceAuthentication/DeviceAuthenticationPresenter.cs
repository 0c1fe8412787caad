using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public class DeviceAuthenticationPresenter : PresenterBase<IDeviceAuthenticationPresenterOutput>, IDeviceAuthenticationPresenterInput
    {
        private DeviceAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;

        public void Initialise(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
