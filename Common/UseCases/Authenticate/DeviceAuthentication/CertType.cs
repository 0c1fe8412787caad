/*
 * An enum whose only member is Device, at value zero.
 */
namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public enum CertType
    {
        Device
    }
}
