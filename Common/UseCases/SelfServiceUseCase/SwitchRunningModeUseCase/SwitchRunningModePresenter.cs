using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public class SwitchRunningModePresenter : PresenterBase<ISwitchRunningModePresenterOutput>, ISwitchRunningModePresenterInput
    {
        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly ISwitchRunningModeRouter _router;

        public SwitchRunningModePresenter(SelfServiceInteractor selfServiceInteractor, ISwitchRunningModeRouter router)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _router = router;
        }

        public async void SwitchRunningMode(RunningMode runningMode)
        {
            try
            {
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest
                {
                    Action = ResourceActionType.MODIFY_RUNNING_MODE,
                    RunningMode = SelfServiceInteractor.ToServiceValue(runningMode)
                });
                Output.CloseDialog();
                _router.ShowTransitionPage(runningMode);
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }

        public override async Task BeginUseCase()
        {
            try
            {
                var details = await _selfServiceInteractor.RefreshAsync();
                Output.SetRunningModeList(Enum.GetNames<RunningMode>().ToList(), SelfServiceInteractor.ToRunningMode(details.RunningMode).Value);
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }
    }
}
