/*
 * Registration router for macOS that hands navigation to the shared RouterService to open the
 * begin pre-session screen, keeping no state beyond that injected service.
 */
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;

namespace WorkSpacesClient.macOS.UseCases.RegistrationUseCase
{
    public class RegistrationRouter : IRegistrationRouter
    {
        private readonly RouterService _routerService;

        public RegistrationRouter(RouterService routerService)
        {
            _routerService = routerService;
        }
        public void NavigateToBeginPresessionUseCase(bool newSession, StartUpConfigDto startUpConfigDto)
        {
            // The type arguments name the target view controller, presenter and its input and
            // output contracts; the callback assigns startUpConfigDto to StartUpConfigDto on its
            // second argument.
            _routerService.NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>(
                (vm, p) =>
                {
                    p.StartUpConfigDto = startUpConfigDto;
                });
        }
    }
}
