/*
 * Terminate page output: close, or show a localized error with or without a retry.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase
{
    public interface ITerminateUseCaseOutput : IPresenterOutputBase
    {
        void Close();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
