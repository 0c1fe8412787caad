/*
 * Maps each authentication-flow request to a screen change. Every method asks
 * RouterService.NavigateTo for a view controller, a presenter, and the presenter's input and
 * output interfaces. Most methods also pass a configure callback that hands the presenter its
 * starting data. The smart card service and device given to the constructor are held only so the
 * WarpDrive and SSO callbacks can push them into their view controllers; no other method reads
 * them. Callers choose the next screen, and the router keeps no navigation state of its own.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.macOS.UseCases.ReconnectUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.macOS.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase;

namespace WorkSpacesClient.macOS.UseCases.Authenticate;
public class AuthenticateRouter : IAuthenticateRouter
{
    private readonly RouterService _routerService;
    private readonly SmartCardService _smartCardService;
    private readonly IDevice _device;

    /// <summary>
    /// Stores the shared routing service plus the two dependencies that some destination view
    /// controllers need injected.
    /// </summary>
    public AuthenticateRouter(RouterService routerService, SmartCardService smartCardService, IDevice macosDevice)
    {
        _routerService = routerService;
        _smartCardService = smartCardService;
        _device = macosDevice;
    }

    public void NavigateToAuthenticationCompleteUseCase()
    {
        // Navigates with no configure callback, so the prepare-workspace presenter receives no
        // data from this router.
        _routerService.NavigateTo<PrepareWorkspaceViewController, PrepareWorkspacePresenter,
            IPrepareWorkspacePresenterInput, IPrepareWorkspacePresenterOutput>();
    }

    /// <summary>
    /// wsc defaults to null and reaches SetWarpDriveAuthInfo unchanged, so a caller that passes
    /// nothing hands the presenter null.
    /// </summary>
    public void NavigateToBeginPreSessionUseCase(WarpdriveSuccessAuthCredentials wsc = null)
    {
        _routerService.NavigateTo<BeginPreSessionViewController, BeginPreSessionPresenter,
            IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>(
            configure: (vm, p) => { p.SetWarpDriveAuthInfo(wsc); }
        );
    }

    public void NavigateToDeviceAuth(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
        // The method and startup config go to the presenter's Initialise as they are; the view
        // controller argument is not used.
        _routerService
            .NavigateTo<DeviceAuthenticationViewController, DeviceAuthenticationPresenter,
                IDeviceAuthenticationPresenterInput, IDeviceAuthenticationPresenterOutput>(
                configure: (vm, p) => { p.Initialise(method, startUpConfigDto); }
            );
    }

    public void NavigateToReauthenticate()
    {
        // Builds a new ReauthenticateAuthenticationMethod on every call, so no method object is
        // shared between visits to this screen.
        _routerService.NavigateTo<ReauthenticateViewController, ReauthenticatePresenter,
            IReauthenticatePresenterInput, IReauthenticatePresenterOutput>(
            configure: (vm, p) => { p.Initialise(new ReauthenticateAuthenticationMethod()); });
    }

    public void NavigateToReconnect(ReconnectAuthenticationMethod method)
    {
        _routerService.NavigateTo<ReconnectViewController, ReconnectPresenter,
            IReconnectPresenterInput, IReconnectPresenterOutput>(
            configure: (vm, p) => { p.Initialise(method); });
    }

    public void NavigateToRegisterUseCase()
    {
        // The presenter and its interfaces carry full namespaces because the usings above do not
        // import Common.UseCases.RegistrationUseCase.
        _routerService.NavigateTo<RegistrationViewController,
            WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationPresenter,
            WorkSpacesClient.Common.UseCases.RegistrationUseCase.IRegistrationPresenterInput,
            WorkSpacesClient.Common.UseCases.RegistrationUseCase.IRegistrationPresenterOutput>();
    }
    
    public void NavigateToWarpDrive(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
        _routerService.NavigateTo<WarpDriveAuthenticationViewController, WarpDriveAuthenticationPresenter,
            IWarpDriveAuthenticationPresenterInput, IWarpDriveAuthenticationPresenterOutput>(configure: (vm, p) =>
            {
                // The view controller gets the smart card service and the device before the
                // presenter's Initialise runs in this same callback.
                vm.SetSmartCardService(_smartCardService);
                vm.setDevice(_device);
                p.Initialise(method, startUpConfigDto);
            });
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
        // The error context is handed to the presenter through SetErrorContext; no other setup is
        // done.
        _routerService.NavigateTo<ErrorViewController, ErrorPresenter, IErrorPresenterInput, IErrorPresenterOutput>(
            configure: (vc, p) => { p.SetErrorContext(context); });
    }

    public void NavigateToSSO(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
        _routerService
            .NavigateTo<SSOAuthenticationViewController, SSOAuthenticationPresenter,
                ISSOAuthenticationPresenterInput, ISSOAuthenticationPresenterOutput>(
                configure: (vm, p) =>
                {
                    // Only the device is injected here; unlike the WarpDrive screen, the SSO view
                    // controller gets no smart card service.
                    vm.setDevice(_device);
                    p.Initialise(method, startUpConfigDto);
                }
            );
    }
}
