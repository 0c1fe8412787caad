/*
 * Declares what the transition presenter sends its view: the target running mode, a success or
 * error result, and finally a request to close the dialog.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeTransitionPresenterOutput : IPresenterOutputBase
    {
        void SetNewRunningMode(RunningMode runningMode);
        void ShowSuccess();
        void ShowError();
        void CloseDialog();
    }
}
