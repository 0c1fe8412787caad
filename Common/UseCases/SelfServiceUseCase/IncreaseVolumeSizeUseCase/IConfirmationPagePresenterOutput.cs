/*
 * Hands the confirmation view the drive that grew, with its old and new size in GiB.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IConfirmationPagePresenterOutput : IPresenterOutputBase
    {
        void SetData(IncreaseVolumeSizePresenter.DriveToIncrease driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib);
    }
}
