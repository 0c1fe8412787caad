/*
 * Picks the screen to show after in-session events by calling RouterService.NavigateTo with a
 * callback that sets up the new view controller and presenter. When a session closes with the
 * reason for trying the WarpDrive authentication method and the session manager returns a fallback
 * method, it emits a success metric and opens that authentication screen. That screen gets the
 * smart card service, device and fallback method. Otherwise the session-ended screen opens with
 * the disconnect reason and details. The other two methods open the workspace status screen or the
 * error screen with the action or context they are given. RouterService must be assigned before
 * any of these calls.
 */
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.SessionEndedUseCase;
using WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase;

namespace WorkSpacesClient.macOS.InSession.Router
{
    public class InSessionRouter : IInSessionRouter
    {
        private readonly ISessionManager _sessionManager;
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        private SmartCardService _smartCardService;
        private IDevice _device;

        /// <summary>
        /// The main navigation presenter and navigation service.
        /// </summary>
        public RouterService RouterService { get; set; }
        /// <summary>
        /// Dependencies are stored without null checks; the smart card service and device are used
        /// only when setting up the fallback authentication screen.
        /// </summary>
        public InSessionRouter(ISessionManager sessionManager, SmartCardService smartCardService, IDevice macosDevice)
        {
            _sessionManager = sessionManager;
            _smartCardService = smartCardService;
            _device = macosDevice;
        }

        public void SessionClosed(DisconnectReason reason, string reasonDetails)
        {
            // Only this reason leads to a fallback check; when no fallback method exists, the code
            // falls through to the session-ended screen.
            if (reason == DisconnectReason.DR_AUTH_FAILED_TRY_WARP_DRIVE_AUTH_METHOD)
            {
                var fallbackMethod = _sessionManager.GetFallbackAuthenticationMethod();
                if (fallbackMethod != null)
                {
                    // The metric is emitted before the navigation is requested.
                    Metric.Emit(Operation.ATTEMPT_WARP_DRIVE_AND_CONNECT, MetricResult.Success);
                    RouterService
                        .NavigateTo<WarpDriveAuthenticationViewController, WarpDriveAuthenticationPresenter,
                            IWarpDriveAuthenticationPresenterInput, IWarpDriveAuthenticationPresenterOutput>(
                            (vm, p) =>
                            {
                                // The callback gets the new view controller and presenter, and
                                // passes them the captured service, device and fallback method.
                                vm.SetSmartCardService(_smartCardService);
                                vm.setDevice(_device);
                                p.Initialise(fallbackMethod);
                            });
                    // Returning here keeps the session-ended screen from being shown after the
                    // authentication screen.
                    return; 
                }
            }
            // Every other reason, and this reason when there is no fallback, ends on the
            // session-ended screen with the reason and details.
            RouterService.NavigateTo<SessionEndedViewController, SessionEndedPresenter,
                ISessionEndedPresenterInput, ISessionEndedPresenterOutput>(
                (vc, p) =>
                {
                    p.SetDisconnectReason(reason);
                    p.SetReasonDetails(reasonDetails);
                });
        }

        public void NavigateToDisplayWorkspaceStatusUseCase(Constants.SelfService.Action action)
        {
            RouterService.NavigateTo<DisplayWorkspaceStatusViewController, DisplayWorkspaceStatusPresenter,
                IDisplayWorkspaceStatusPresenterInput, IDisplayWorkspaceStatusPresenterOutput>(
                (vc, p) =>
                {
                    // The presenter gets the self-service action this screen should show the
                    // status for.
                    p.SetAction(action);
                });
        }       
        public void NavigateToErrorUseCase(ErrorContextDto context)
        {
            RouterService.NavigateTo<ErrorViewController, ErrorPresenter,
                IErrorPresenterInput, IErrorPresenterOutput>((vc, p) =>
            {
                // The error presenter gets the whole context object as passed in.
                p.SetErrorContext(context);
            });
        }
    }
}
