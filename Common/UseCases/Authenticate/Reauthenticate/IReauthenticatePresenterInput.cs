/*
 * Transition-page input for reauthentication, adding nothing to the base.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate
{
    public interface IReauthenticatePresenterInput : IBaseTransitionPresenterInput
    {
    }
}
