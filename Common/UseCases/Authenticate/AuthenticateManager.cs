using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    public class AuthenticateManager : IAuthenticateManager
    {
        public void BeginReauthenticate()
        {
            throw new NotImplementedException();
        }

        public void ProceedTo(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto)
        {
            throw new NotImplementedException();
        }
    }
}
