using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface ISessionManager
    {
        WorkspaceSession CurrentSession { get; set; }

        string AuthToken { get; set; }

        string UserName { get; set; }

        WarpDriveAuthenticationMethod GetFallbackAuthenticationMethod();
    }

    public class SessionManager : ISessionManager
    {
        public WorkspaceSession CurrentSession { get; set; }

        public string AuthToken { get; set; }

        public string UserName { get; set; }

        // When the session refuses the sign-in it was given, the user signs in again on the directory's web login page.
        public WarpDriveAuthenticationMethod GetFallbackAuthenticationMethod() => new WarpDriveAuthenticationMethod();
    }
}
