using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public class PrepareWorkspacePresenter : PresenterBase<IPrepareWorkspacePresenterOutput>, IPrepareWorkspacePresenterInput
    {
        public void CancelOperation()
        {
            throw new NotImplementedException();
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            throw new NotImplementedException();
        }

        public void NavigateToReconnectUseCase()
        {
            throw new NotImplementedException();
        }

        public void NavigateToRegistrationUseCase()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
