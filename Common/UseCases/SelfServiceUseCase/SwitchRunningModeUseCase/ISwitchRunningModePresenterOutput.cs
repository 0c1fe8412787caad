/*
 * Declares what the mode-switch presenter can tell its view: the selectable modes as strings with
 * the current one, closing the dialog, and localized errors with or without retry.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModePresenterOutput : IPresenterOutputBase
    {
        void SetRunningModeList(List<string> runningModeList, RunningMode currentRunningMode);
        void CloseDialog();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
