/*
 * The pre-session page is a plain transition page and adds no calls of its own.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    public interface IBeginPreSessionPresenterInput : IBaseTransitionPresenterInput
    {
    }
}
