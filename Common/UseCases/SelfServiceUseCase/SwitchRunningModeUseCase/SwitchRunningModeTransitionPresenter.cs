/*
 * SetNewRunningMode must be called before BeginUseCase, because the target mode is sent to the
 * view first and compared on every refresh. A match, a timeout or a ResourceActionException each
 * show a result for three seconds and then close the dialog. CancelPolling and Dispose cancel the
 * one shared token source, which ends either wait and skips the remaining steps.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    // Polls the workspace until it runs in the new mode and is available again, shows the result, then closes.
    public class SwitchRunningModeTransitionPresenter : PresenterBase<ISwitchRunningModeTransitionPresenterOutput>, ISwitchRunningModeTransitionPresenterInput
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// At one poll a second, 300 polls bound the wait to about five minutes, plus the time each
        /// refresh takes.
        /// </summary>
        private const int MaxPolls = 300;
        private static readonly TimeSpan ResultShownFor = TimeSpan.FromSeconds(3);

        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly CancellationTokenSource _polling = new CancellationTokenSource();
        private RunningMode _newRunningMode;

        public SwitchRunningModeTransitionPresenter(SelfServiceInteractor selfServiceInteractor)
        {
            _selfServiceInteractor = selfServiceInteractor;
        }

        public void SetNewRunningMode(RunningMode newRunningMode)
        {
            _newRunningMode = newRunningMode;
        }

        public void CancelPolling()
        {
            _polling.Cancel();
        }

        public override async Task BeginUseCase()
        {
            Output.SetNewRunningMode(_newRunningMode);
            try
            {
                for (var poll = 0; poll < MaxPolls; poll++)
                {
                    // The delay comes before each check, so the first refresh starts one second
                    // in; a cancel during it throws OperationCanceledException, which ends the
                    // method without any output.
                    await Task.Delay(PollInterval, _polling.Token);
                    var details = await _selfServiceInteractor.RefreshAsync();
                    // The refresh takes no token, so a cancel during it is noticed only here,
                    // before any result is shown.
                    if (_polling.IsCancellationRequested)
                    {
                        return;
                    }
                    // A matching mode alone is not enough; the state must also be exactly
                    // AVAILABLE, compared case-sensitively.
                    if (details.State == "AVAILABLE" && SelfServiceInteractor.ToRunningMode(details.RunningMode) == _newRunningMode)
                    {
                        Output.ShowSuccess();
                        await CloseAfterResultAsync();
                        return;
                    }
                }
                Log.Warning("The workspace did not switch to {0} in time", _newRunningMode);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (ResourceActionException e)
            {
                // A failed refresh ends polling without a retry and leads to the error display;
                // other exception types are not caught here.
                Log.Warning("Polling the running mode failed: {0}", e.Code);
            }
            Output.ShowError();
            await CloseAfterResultAsync();
        }

        private async Task CloseAfterResultAsync()
        {
            try
            {
                // If cancelled during this three-second wait, CloseDialog is skipped and only a
                // debug line is logged.
                await Task.Delay(ResultShownFor, _polling.Token);
                Output.CloseDialog();
            }
            catch (OperationCanceledException)
            {
                Log.Debug("The running mode dialog was closed before its result was");
            }
        }

        public override void Dispose()
        {
            _polling.Cancel();
            base.Dispose();
        }
    }
}
