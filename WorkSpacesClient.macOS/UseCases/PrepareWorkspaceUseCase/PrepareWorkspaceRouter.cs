/*
 * Sends each outcome of preparing a workspace either to the next screen or into a streaming
 * session. Screen changes go through RouterService, which is told the view controller, presenter
 * and interface types. Some calls also pass a callback that hands the presenter its data, such as
 * an allocated resource, an error context, a disconnect reason or an authentication method. The
 * streaming methods pass the prepared resource to MacSessionFactory, which builds a Highlander or
 * DCV session.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.InSession;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.ReconnectUseCase;
using WorkSpacesClient.macOS.UseCases.SessionEndedUseCase;
using WorkSpacesClient.macOS.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase;

namespace WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;

public class PrepareWorkspaceRouter : IPrepareWorkspaceRouter
{
    /// <summary>
    /// These dependencies are injected through the constructor and never reassigned.
    /// </summary>
    private readonly RouterService _routerService;
    private readonly MacSessionFactory _sessionFactory;
    private readonly IInstanceSettingsInteractor _instanceSettingsInteractor;
    private readonly DialogService _dialogService;

    public PrepareWorkspaceRouter(RouterService routerService, MacSessionFactory sessionFactory,
        IInstanceSettingsInteractor instanceSettingsInteractor, DialogService dialogService)
    {
        _routerService = routerService;
        _sessionFactory = sessionFactory;
        _instanceSettingsInteractor = instanceSettingsInteractor;
        _dialogService = dialogService;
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
    
    public void NavigateToPcoipSessionProvisionUseCase(PcoipAllocatedResource pcoipAllocatedResource)
    {
        // The callback passes the allocated PCoIP resource to the presenter through Initialise.
        _routerService.NavigateTo<SessionProvisionViewController, SessionProvisionPresenter,
            ISessionProvisionPresenterInput, ISessionProvisionPresenterOutput>(
            (vm, p) => p.Initialise(pcoipAllocatedResource));
    }

    public void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource? resource)
    {
        // A null resource returns without navigating or building a session.
        if (resource is null) return;

        _sessionFactory.ConstructHighlanderSession(resource);
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
        // The error context reaches the presenter through SetErrorContext in the callback.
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

    public void NavigateToSmartCardPinUseCase(BrokerAllocateResourceResponseDto brokerAllocateResource)
    {
        // The broker's allocation response goes to the smart card PIN presenter.
        _routerService.NavigateTo<SmartCardPinViewController, SmartCardPinPresenter,
            ISmartCardPinPresenterInput, ISmartCardPinPresenterOutput>(
            (vm, p) => p.SetAllocatedResource(brokerAllocateResource));
    }

    public void NavigateToDcvStreamingUseCase(PreparedDcvResource dcvResource)
    {
        // The DCV resource goes to the session factory without a null check.
        _sessionFactory.ConstructDcvSession(dcvResource);
    }
    public void NavigateToWarpDrive(WarpDriveAuthenticationMethod method)
    {
        // The chosen authentication method is passed into the presenter through Initialise.
        _routerService.NavigateTo<WarpDriveAuthenticationViewController, WarpDriveAuthenticationPresenter,
            IWarpDriveAuthenticationPresenterInput, IWarpDriveAuthenticationPresenterOutput>(
            (vm, p) => p.Initialise(method));
    }
}
