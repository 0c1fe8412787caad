using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public class WorkspaceInfoPresenter : PresenterBase<IWorkspaceInfoPresenterOutput>, IWorkspaceInfoPresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
