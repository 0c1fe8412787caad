using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public class RebuildPresenter : PresenterBase<IRebuildPresenterOutput>, IRebuildPresenterInput
    {
        public void Rebuild()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
