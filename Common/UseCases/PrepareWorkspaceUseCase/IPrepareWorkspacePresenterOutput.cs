/*
 * View contract for the prepare-workspace screen, identical to the shared workspace status output.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspacePresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
    }
}
