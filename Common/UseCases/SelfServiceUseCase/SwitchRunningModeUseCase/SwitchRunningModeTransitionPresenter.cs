using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public class SwitchRunningModeTransitionPresenter : PresenterBase<ISwitchRunningModeTransitionPresenterOutput>, ISwitchRunningModeTransitionPresenterInput
    {
        private RunningMode _newRunningMode;

        public void SetNewRunningMode(RunningMode newRunningMode)
        {
            _newRunningMode = newRunningMode;
        }

        public void CancelPolling()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
