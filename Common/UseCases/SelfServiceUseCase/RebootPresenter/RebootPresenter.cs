using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public class RebootPresenter : PresenterBase<IRebootPresenterOutput>, IRebootPresenterInput
    {
        public void Reboot()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
