/*
 * Loads the WorkSpace's current running mode and offers every RunningMode name with that mode
 * selected. On the user's choice, it asks the self-service interactor to make the change, then
 * closes the dialog and shows the transition page. A ResourceActionException becomes a localized
 * error without retry; other exceptions are not caught here.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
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

        /// <summary>
        /// Being async void, this returns to its caller at the first await; the dialog closes and
        /// the router moves on only after the service has accepted the change.
        /// </summary>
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
                var runningMode = SelfServiceInteractor.ToRunningMode(details.RunningMode);
                // A running mode the client cannot map leaves the list unshown and reports a
                // generic error instead.
                if (runningMode == null)
                {
                    Output.ShowErrorWithoutRetry(LocalizedStrings.SELF_SERVICE_ERROR_GENERIC);
                    return;
                }
                // The list holds every enum name in declaration order, not only the modes the
                // service allows.
                Output.SetRunningModeList(Enum.GetNames<RunningMode>().ToList(), runningMode.Value);
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }
    }
}
