/*
 * Declares the in-session exits: closing with a reason, going to workspace status for a
 * self-service action, or going to error handling.
 */
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.InSession
{
    public interface IInSessionRouter
    {
        void SessionClosed(DisconnectReason reason, string reasonDetails);

        void NavigateToDisplayWorkspaceStatusUseCase(Common.Constants.Constants.SelfService.Action action);

        void NavigateToErrorUseCase(ErrorContextDto context);
    }
}
