/*
 * Output side of the About presenter: it receives the finished content in one SetData call.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public interface IAboutWorkspacePresenterOutput : IPresenterOutputBase
    {
        void SetData(AboutWorkspaceContentDto content);
    }
}
