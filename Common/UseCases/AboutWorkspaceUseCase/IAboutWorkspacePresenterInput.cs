/*
 * Input side of the About presenter; it adds nothing to the base.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public interface IAboutWorkspacePresenterInput : IPresenterInputBase
    {
    }
}
