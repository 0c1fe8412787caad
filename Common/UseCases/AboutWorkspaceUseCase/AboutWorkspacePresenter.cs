using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public class AboutWorkspacePresenter : PresenterBase<IAboutWorkspacePresenterOutput>, IAboutWorkspacePresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
