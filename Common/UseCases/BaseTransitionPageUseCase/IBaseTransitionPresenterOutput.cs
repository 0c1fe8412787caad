/*
 * A transition page view needs only a title set by its presenter.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase
{
    public interface IBaseTransitionPresenterOutput : IPresenterOutputBase
    {
        void SetTitle(string title);
    }
}
