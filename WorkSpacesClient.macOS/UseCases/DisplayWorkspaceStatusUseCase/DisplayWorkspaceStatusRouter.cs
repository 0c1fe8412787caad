/*
 * Routes away from the workspace-status screen. Each method asks RouterService to show one screen,
 * naming the view controller, the presenter and the presenter's input and output interfaces as
 * type arguments. NavigateToReconnectUseCase opens the reauthentication screen. Only the error
 * route configures the new screen: it passes the error context to the presenter through the
 * callback that NavigateTo accepts.
 */
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.macOS.UseCases.Authenticate.Reauthenticate;

namespace WorkSpacesClient.macOS.UseCases.DisplayWorkspaceStatusUseCase;

public class DisplayWorkspaceStatusRouter : IDisplayWorkspaceStatusRouter
{
    private readonly RouterService _routerService;

    public DisplayWorkspaceStatusRouter(RouterService routerService)
    {
        _routerService = routerService;
    }

    public void NavigateToBeginPreSessionUseCase()
    {
        _routerService.NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();
    }
    public void NavigateToReconnectUseCase()
    {
        _routerService.NavigateTo<ReauthenticateViewController, ReauthenticatePresenter, IReauthenticatePresenterInput, IReauthenticatePresenterOutput>();
    }
    public void NavigateToRegistrationUseCase()
    {
        _routerService.NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput, IRegistrationPresenterOutput>();
    }
    public void NavigateToPrepareWorkspaceUseCase()
    {
        _routerService.NavigateTo<PrepareWorkspaceViewController, PrepareWorkspacePresenter, IPrepareWorkspacePresenterInput, IPrepareWorkspacePresenterOutput>();
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
        // The callback receives the new view controller and its presenter; only the presenter is
        // used, to hand over the error context.
        _routerService.NavigateTo<ErrorViewController, ErrorPresenter, IErrorPresenterInput, IErrorPresenterOutput>((vc, p) =>
        {
            p.SetErrorContext(context);
        });
    }
}
