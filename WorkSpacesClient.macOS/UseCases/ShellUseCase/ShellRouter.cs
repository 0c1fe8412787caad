/*
 * Sends the shell's one navigation request to the registration screen by asking the shared router
 * service for the registration view controller, its presenter and the presenter's input and output
 * interfaces together.
 */
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using WorkSpacesClient.macOS.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.macOS.UseCases.ShellUseCase
{
    public class ShellRouter : IShellRouter
    {
        private readonly RouterService _routerService;
        public ShellRouter(RouterService routerService)
        {
            _routerService = routerService;
        }

        public void NavigateToRegisterUseCase()
        {
            _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }

    }
}
