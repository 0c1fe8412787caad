/*
 * Screen navigation that the sign-in flow asks for: one target for each authentication step, plus
 * completion, pre-session, registration and error screens. AuthenticateManager chooses among the
 * method-specific targets by the type of each queued method.
 */
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    public interface IAuthenticateRouter
    {
        void NavigateToAuthenticationCompleteUseCase();
        /// <summary>
        /// The credentials are optional; AuthenticateManager calls this with none.
        /// </summary>
        void NavigateToBeginPreSessionUseCase(WarpdriveSuccessAuthCredentials wsc = null);
        void NavigateToDeviceAuth(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto);
        void NavigateToReauthenticate();
        void NavigateToReconnect(ReconnectAuthenticationMethod method);
        void NavigateToRegisterUseCase();
        void NavigateToWarpDrive(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto);
        void NavigateToErrorUseCase(ErrorContextDto context);
        void NavigateToSSO(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto);
    }
}
