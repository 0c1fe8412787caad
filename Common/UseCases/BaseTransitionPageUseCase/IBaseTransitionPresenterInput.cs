/*
 * A marker interface for transition page presenters; it adds no members.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase
{
    public interface IBaseTransitionPresenterInput : IPresenterInputBase
    {
    }
}
