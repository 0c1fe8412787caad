/*
 * Input for the prepare-workspace screen, which adds cancelling the start to the shared workspace
 * status input.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspacePresenterInput : IBaseWorkspaceStatusPresenterInput
    {
        void CancelOperation();
    }
}
