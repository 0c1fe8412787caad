/*
 * Sends the outcome of session provisioning to the next screen or into a PCoIP streaming session.
 * Screen changes go through RouterService, which is given the view controller and presenter types.
 * The error and session-ended screens receive their context or a LocalClosure reason through a
 * callback. Streaming passes the prepared resource to MacSessionFactory.ConstructPcoipSession.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.InSession;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.ReconnectUseCase;
using WorkSpacesClient.macOS.UseCases.SessionEndedUseCase;

namespace WorkSpacesClient.macOS.UseCases.SessionProvisionUseCase;

public class SessionProvisionRouter : ISessionProvisionRouter
{
    private readonly RouterService _routerService;
    private readonly MacSessionFactory _sessionFactory;

    public SessionProvisionRouter(RouterService routerService, MacSessionFactory sessionFactory)
    {
        _routerService = routerService;
        _sessionFactory = sessionFactory;
    }

    public void NavigateToReconnectUseCase()
    {
        _routerService
            .NavigateTo<ReconnectViewController, ReconnectPresenter,
                IReconnectPresenterInput, IReconnectPresenterOutput>();
    }
    
    public void NavigateToBeginPreSessionUseCase()
    {
        _routerService
            .NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter,
                IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>();
    }

    public void NavigateToRegisterUseCase()
    {
        _routerService
            .NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput,
                IRegistrationPresenterOutput>();
    }
    
    public void NavigateToStreamingUseCase(PreparedResource resource)
    {
        // A null resource returns without building a session.
        if (resource is null) return;
        
        _sessionFactory.ConstructPcoipSession(resource);
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
        // The error context is given to the presenter through SetErrorContext.
        _routerService.NavigateTo<ErrorViewController, ErrorPresenter,
            IErrorPresenterInput, IErrorPresenterOutput>(
            (vc, p) => p.SetErrorContext(context));
    }
    
    public void NavigateToSessionEndedUseCase()
    {
        // This route always reports LocalClosure as the disconnect reason.
        _routerService.NavigateTo<SessionEndedViewController, SessionEndedPresenter,
            ISessionEndedPresenterInput, ISessionEndedPresenterOutput>(
	        (vc, p) => p.SetDisconnectReason(DisconnectReason.LocalClosure));
    }
}
