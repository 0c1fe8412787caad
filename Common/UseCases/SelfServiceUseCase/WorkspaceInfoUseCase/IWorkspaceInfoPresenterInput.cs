/*
 * Marker input for the workspace info page; it adds no members.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public interface IWorkspaceInfoPresenterInput : IPresenterInputBase
    {
    }
}
