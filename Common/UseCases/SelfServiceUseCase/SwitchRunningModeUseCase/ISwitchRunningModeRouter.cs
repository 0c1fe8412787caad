/*
 * Declares the navigation step that opens the transition page for a newly chosen running mode.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeRouter
    {
        void ShowTransitionPage(RunningMode newRunningMode);
    }
}
