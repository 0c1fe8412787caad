/*
 * Navigation targets of the provisioning page: reconnect, sign-in, registration, streaming with
 * the prepared resource, an error context, or the session-ended page.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public interface ISessionProvisionRouter
    {
        void NavigateToReconnectUseCase();

        void NavigateToBeginPreSessionUseCase();

        void NavigateToRegisterUseCase();

        void NavigateToStreamingUseCase(PreparedResource resource);

        void NavigateToErrorUseCase(ErrorContextDto context);

        void NavigateToSessionEndedUseCase();
    }
}
