/*
 * Destinations the prepare-workspace flow can move to: back to reconnect, pre-session or
 * registration, on to PCoIP provisioning, Highlander or DCV streaming, smart-card PIN entry or
 * WarpDrive authentication, or to the error and session-ended screens.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspaceRouter
    {
        void NavigateToReconnectUseCase();
        void NavigateToBeginPreSessionUseCase();
        void NavigateToRegisterUseCase();
        void NavigateToPcoipSessionProvisionUseCase(PcoipAllocatedResource pcoipAllocatedResource);
        void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource resource);
        void NavigateToErrorUseCase(ErrorContextDto context);
        void NavigateToSessionEndedUseCase();
        void NavigateToSmartCardPinUseCase(BrokerAllocateResourceResponseDto brokerAllocateResource);
        void NavigateToDcvStreamingUseCase(PreparedDcvResource dcvResource);
        void NavigateToWarpDrive(WarpDriveAuthenticationMethod method);
    }
}
