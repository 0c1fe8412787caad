/*
 * Transition-page input for reconnection, adding nothing to the base.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reconnect
{
    public interface IReconnectPresenterInput : IBaseTransitionPresenterInput
    {
    }
}
