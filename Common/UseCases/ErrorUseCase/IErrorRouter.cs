/*
 * Routes out of the error page; ErrorPresenter uses all but the PIN route.
 */
namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public interface IErrorRouter
    {
        void NavigateToLoginPage();
        void NavigateToPinPage();
        void NavigateToReconnect();
        void NavigateToRegistrationPage();
    }
}
