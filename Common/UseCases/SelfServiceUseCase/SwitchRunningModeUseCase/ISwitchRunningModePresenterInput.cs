/*
 * Declares the request a view makes to switch the workspace into a chosen running mode.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModePresenterInput : IPresenterInputBase
    {
        void SwitchRunningMode(RunningMode runningMode);
    }
}
