using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase
{
    public class AutoLogUploadPresenter : PresenterBase<IAutoLogUploadPresenterOutput>, IAutoLogUploadPresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public void SetAutoLogUpload(bool isAutoLogUploadEnabled)
        {
            throw new NotImplementedException();
        }
    }
}
