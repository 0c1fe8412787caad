/*
 * View calls for the rebuild flow: Close and CloseDialog as two separate closings, and a localized
 * error shown with or without a retry.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public interface IRebuildPresenterOutput : IPresenterOutputBase
    {
        void Close();
        void CloseDialog();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
