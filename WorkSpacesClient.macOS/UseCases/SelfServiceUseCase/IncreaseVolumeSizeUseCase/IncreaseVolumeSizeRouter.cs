/*
 * Router for the increase-volume-size flow that opens the confirmation page as a dialog through
 * the injected DialogService and hands it the drive and sizes.
 */
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public class IncreaseVolumeSizeRouter : Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase.IIncreaseVolumeSizeRouter
    {
        private readonly DialogService _dialogService;

        public IncreaseVolumeSizeRouter(DialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void ShowConfirmationPage(IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib)
        {
            // The callback gives the new view controller the drive and old and new sizes through
            // SetData; both boolean arguments are passed as false.
            _dialogService.ShowDialog<ConfirmationPageViewController, ConfirmationPagePresenter, IConfirmationPagePresenterInput, IConfirmationPagePresenterOutput>(false,
               (vc, p) =>
               {
                   vc.SetData(driveToIncrease, oldVolumeSizeInGib, newVolumeSizeInGib);
               }, false);
        }
    }
}
