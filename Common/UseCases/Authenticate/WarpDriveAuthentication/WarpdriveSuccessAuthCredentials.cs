/*
 * An empty type handed to the pre-session presenter; it holds no data.
 */
namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public class WarpdriveSuccessAuthCredentials
    {
    }
}
