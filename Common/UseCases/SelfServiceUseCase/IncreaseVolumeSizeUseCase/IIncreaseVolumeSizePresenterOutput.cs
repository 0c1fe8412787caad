/*
 * Calls made on the volume dialog: show the current root and user sizes, the proposed increase or
 * the at-maximum state, close, or show an error.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizePresenterOutput : IPresenterOutputBase
    {
        void SetCurrentVolumeSizes(string currentRootVolumeSize, string currentUserVolumeSize);
        void SetNewVolumeSize(string driveToIncrease, string oldVolumeSizeInGib, string newVolumeSizeInGib);
        void SetMaximumUserVolumeSizeUi();
        void CloseDialog();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
