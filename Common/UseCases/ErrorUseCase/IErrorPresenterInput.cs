/*
 * Reuses the base workspace-status input; the error page adds no members.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public interface IErrorPresenterInput : IBaseWorkspaceStatusPresenterInput
    {
    }
}
