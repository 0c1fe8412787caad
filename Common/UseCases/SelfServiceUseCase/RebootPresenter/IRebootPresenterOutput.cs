/*
 * What a reboot presenter can tell its view: close, or show a localized error with or without a
 * retry.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public interface IRebootPresenterOutput : IPresenterOutputBase
    {
        void Close();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
