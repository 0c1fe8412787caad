/*
 * Adds to the status page output the two success messages, one per action.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase
{
    public interface IDisplayWorkspaceStatusPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
        void ShowRebuildSuccess();
        void ShowChangeComputeTypeSuccess();
    }
}
