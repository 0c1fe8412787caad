using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase
{
    /// <summary>
    /// Routes out of the status page: sign-in, reconnect, registration, workspace preparation, and
    /// the error page with its context.
    /// </summary>
    public interface IDisplayWorkspaceStatusRouter
    {
        void NavigateToBeginPreSessionUseCase();
        void NavigateToReconnectUseCase();
        void NavigateToRegistrationUseCase();
        void NavigateToPrepareWorkspaceUseCase();
        void NavigateToErrorUseCase(ErrorContextDto context);
    }
}
