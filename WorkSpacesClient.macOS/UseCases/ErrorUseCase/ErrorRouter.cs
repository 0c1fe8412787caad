/*
 * Routes away from the error screen. Login and registration go through RouterService. Reconnecting
 * instead starts reauthentication on the authenticate manager.
 */
using AppKit;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;

namespace WorkSpacesClient.macOS.UseCases.ErrorUseCase;

public class ErrorRouter : IErrorRouter
{
    private readonly RouterService _routerService;
    private readonly IAuthenticateManager _authenticateManager;

    public ErrorRouter(RouterService router, IAuthenticateManager authenticateManager)
    {
        _routerService = router;
        _authenticateManager = authenticateManager;
    }

    public void NavigateToLoginPage()
    {
        _routerService.NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();
    }

    public void NavigateToPinPage()
    {
    }

    public void NavigateToReconnect()
    {
        // Reconnect goes through the authenticate manager rather than RouterService, so no screen
        // is named here.
        _authenticateManager.BeginReauthenticate();
    }

    public void NavigateToRegistrationPage()
    {
        _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
    }
}
