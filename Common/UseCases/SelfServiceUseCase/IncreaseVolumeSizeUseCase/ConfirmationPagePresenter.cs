using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public class ConfirmationPagePresenter : PresenterBase<IConfirmationPagePresenterOutput>, IConfirmationPagePresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
