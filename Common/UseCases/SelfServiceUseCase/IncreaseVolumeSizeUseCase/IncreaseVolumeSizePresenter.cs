using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public class IncreaseVolumeSizePresenter : PresenterBase<IIncreaseVolumeSizePresenterOutput>, IIncreaseVolumeSizePresenterInput
    {
        public enum DriveToIncrease
        {
        }

        public void IncreaseVolumeSize()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
