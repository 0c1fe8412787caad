/*
 * Calls made on the compute-type view: fill the type list with the current type, close the dialog,
 * or show an error with or without retry.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public interface IChangeComputeTypePresenterOutput : IPresenterOutputBase
    {
        void SetComputeTypeList(List<string> computeTypeList, string currentComputeType);
        void CloseDialog();

        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
