/*
 * Narrow view of AuthenticateManager: start with a new list of methods, or begin reauthentication.
 */
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    public interface IAuthenticateManager
    {
        void BeginReauthenticate();
        void ProceedTo(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto);
    }
}
