/*
 * Routes the smart card PIN flow's change-registration request to the registration screen, asking
 * the shared router service for the registration view controller, its presenter and the
 * presenter's input and output interfaces.
 */
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.macOS.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase
{
    public class SmartCardPinRouter : ISmartCardPinRouter
    {
        private readonly RouterService _routerService;
        public SmartCardPinRouter(RouterService routerService)
        {
            _routerService = routerService;
        }

        public void NavigateToRegisterUsecase()
        {
            _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
        }
    }
}
