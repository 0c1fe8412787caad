/*
 * Reuses the base workspace-status input, adding no members.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase
{
    public interface IDisplayWorkspaceStatusPresenterInput : IBaseWorkspaceStatusPresenterInput
    {
    }
}
