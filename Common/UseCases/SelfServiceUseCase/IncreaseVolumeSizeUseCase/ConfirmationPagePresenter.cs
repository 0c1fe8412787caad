using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    // The confirmation page only shows what the router hands its view; there is nothing to load.
    public class ConfirmationPagePresenter : PresenterBase<IConfirmationPagePresenterOutput>, IConfirmationPagePresenterInput
    {
        public override Task BeginUseCase()
        {
            return Task.CompletedTask;
        }
    }
}
