/*
 * Single-call contract that the device authentication presenter awaits.
 */
namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public interface IDeviceAuthenticationInteractor
    {
        Task AuthenticateAsync();
    }
}
