/*
 * Transition-page output for device authentication, adding nothing to the base.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public interface IDeviceAuthenticationPresenterOutput : IBaseTransitionPresenterOutput
    {
    }
}
