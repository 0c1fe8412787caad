/*
 * What the workspace info presenter can send its view: the assembled info, a close request, or a
 * localized error.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public interface IWorkspaceInfoPresenterOutput : IPresenterOutputBase
    {
        void SetWorkspaceInfo(WorkspaceInfoDto wsInfoDto);
        void Close();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
