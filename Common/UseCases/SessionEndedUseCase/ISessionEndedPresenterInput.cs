/*
 * Adds a request to refresh the session-ended view to the base status input.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedPresenterInput : IBaseWorkspaceStatusPresenterInput
    {
        void UpdateUI();
    }
}
