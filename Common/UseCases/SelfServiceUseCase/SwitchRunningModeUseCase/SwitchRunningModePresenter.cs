using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public class SwitchRunningModePresenter : PresenterBase<ISwitchRunningModePresenterOutput>, ISwitchRunningModePresenterInput
    {
        public void SwitchRunningMode(RunningMode runningMode)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
