/*
 * Routes the pre-session flow to its next screen. Authentication is handed to the authenticate
 * manager, while the error and registration screens are opened through the router service, which
 * is given their controller, presenter and interface types.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;

namespace WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase
{
    public class BeginPreSessionRouter : IBeginPreSessionRouter
    {
        private readonly RouterService _routerService;
        private readonly IAuthenticateManager _authenticateManager;

        public BeginPreSessionRouter(RouterService routerService, IAuthenticateManager authenticateManager)
        {

            _routerService = routerService;
            _authenticateManager = authenticateManager;
        }

        public void NavigateToAuthenticationUseCase(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto)
        {
            // Delegates to the authenticate manager and passes along the allowed methods and
            // startup configuration unchanged.
            _authenticateManager.ProceedTo(methods, startUpConfigDto);
        }

        public void NavigateToErrorUseCase(ErrorContextDto e)
        {
            // The setup callback receives the new controller and presenter, ignores the
            // controller, and seeds the presenter with the error context.
            _routerService.NavigateTo<ErrorViewController, ErrorPresenter, IErrorPresenterInput, IErrorPresenterOutput>
                ((controller, presenter) => presenter.SetErrorContext(e));
        }

        public void NavigateToRegisterUseCase()
        {
            _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }
    }
}
