using WorkSpacesClient.Common.Infrastructure;
using SelfService = WorkSpacesClient.Common.Constants.Constants.SelfService;

namespace WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase
{
    public class DisplayWorkspaceStatusPresenter : PresenterBase<IDisplayWorkspaceStatusPresenterOutput>, IDisplayWorkspaceStatusPresenterInput
    {
        private SelfService.Action _action;

        public void SetAction(SelfService.Action action)
        {
            _action = action;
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
