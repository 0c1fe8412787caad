/*
 * Declares the log upload view: it is filled with the flag, help address and device id, reports
 * whether the user changed it, and can close.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase
{
    public interface IAutoLogUploadPresenterOutput : IPresenterOutputBase
    {
        bool IsChanged { get; }

        void SetAutoLogUploadProperties(bool isAutoLogUploadEnabled, string logUploadHelpUrl, string deviceId);

        void CloseWindow();
    }
}
