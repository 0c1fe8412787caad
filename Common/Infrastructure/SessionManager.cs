using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface ISessionManager
    {
        WorkspaceSession CurrentSession { get; }

        WarpDriveAuthenticationMethod GetFallbackAuthenticationMethod();
    }

    public class SessionManager : ISessionManager
    {
        public WorkspaceSession CurrentSession { get; set; }

        public WarpDriveAuthenticationMethod GetFallbackAuthenticationMethod()
        {
            throw new NotImplementedException();
        }
    }
}
