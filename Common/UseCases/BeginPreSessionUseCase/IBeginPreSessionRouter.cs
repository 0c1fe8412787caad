/*
 * Declares the three places the pre-session page can lead: authentication with the resolved
 * methods and startup config, an error page with its context, or registration.
 */
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    public interface IBeginPreSessionRouter
    {
        void NavigateToAuthenticationUseCase(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto);
        void NavigateToErrorUseCase(ErrorContextDto e);
        void NavigateToRegisterUseCase();
    }
}
