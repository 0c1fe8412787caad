/*
 * Declares the one call the log upload view makes: storing the user's on or off choice.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase
{
    public interface IAutoLogUploadPresenterInput : IPresenterInputBase
    {
        void SetAutoLogUpload(bool isAutoLogUploadEnabled);
    }
}
