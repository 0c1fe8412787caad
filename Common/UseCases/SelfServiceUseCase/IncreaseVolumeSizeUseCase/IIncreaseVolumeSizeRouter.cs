/*
 * Routes to the confirmation page with the grown drive and its old and new sizes.
 */
namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizeRouter
    {
        void ShowConfirmationPage(IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib);
    }
}
