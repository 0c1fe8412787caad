/*
 * Declares the one request a transition view can make: stop the presenter's polling.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeTransitionPresenterInput : IPresenterInputBase
    {
        void CancelPolling();
    }
}
