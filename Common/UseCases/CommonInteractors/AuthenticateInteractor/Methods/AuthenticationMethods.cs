/*
 * Declares an abstract base and five derived classes, none with members, so code can tell these
 * authentication methods apart only by their runtime type.
 */
namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods
{
    public abstract class BaseAuthenticationMethod
    {
    }

    public class DeviceAuthenticationMethod : BaseAuthenticationMethod
    {
    }

    public class ReauthenticateAuthenticationMethod : BaseAuthenticationMethod
    {
    }

    public class ReconnectAuthenticationMethod : BaseAuthenticationMethod
    {
    }

    public class SSOAuthenticationMethod : BaseAuthenticationMethod
    {
    }

    public class WarpDriveAuthenticationMethod : BaseAuthenticationMethod
    {
    }
}
