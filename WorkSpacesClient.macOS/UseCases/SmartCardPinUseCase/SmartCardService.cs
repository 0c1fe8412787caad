/*
 * Opens the certificate-picker and PIN dialogs and returns a TaskCompletionSource the caller can
 * await for the user's answer. Each method creates the promise and passes it to the new view
 * controller through the dialog service's setup callback, along with the name list for
 * certificates, then returns at once. The dialog later sets the result on submit, or cancels it
 * when its view disappears without an answer.
 */
using System.Security;
using System.Threading.Tasks;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;

namespace WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase
{
    public class SmartCardService
    {
        private DialogService _dialogService;
        public SmartCardService(DialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public TaskCompletionSource<string> ShowCertDialog(string[] certNames)
        {
            TaskCompletionSource<string> promise = new TaskCompletionSource<string>();
            _dialogService.ShowDialog<PickCertViewController, SmartCardPinPresenter, ISmartCardPinPresenterInput, ISmartCardPinPresenterOutput>(true, (vm, p) => {
                vm.SetCertNamePromise(promise);
                vm.SetCertNames(certNames);
            });
            return promise;
        }

        public TaskCompletionSource<SecureString> ShowPinDialog()
        {
            TaskCompletionSource<SecureString> promise = new TaskCompletionSource<SecureString>();
            _dialogService.ShowDialog<SmartCardPinViewController, SmartCardPinPresenter, ISmartCardPinPresenterInput, ISmartCardPinPresenterOutput>(true, (vm, p) => {
                vm.SetPinPromise(promise);
            });
            return promise;
        }
    }

}
