/*
 * Declares where a workspace status page can send the user next: pre-session, reconnect or
 * registration.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    public interface IBaseWorkspaceStatusPresenterInput : IPresenterInputBase
    {
        void NavigateToBeginPreSessionUseCase();
        void NavigateToReconnectUseCase();
        void NavigateToRegistrationUseCase();
    }
}
