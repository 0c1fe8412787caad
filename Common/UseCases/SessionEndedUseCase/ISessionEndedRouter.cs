/*
 * Navigation targets from the session-ended page: sign-in, reconnect and registration.
 */
namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedRouter
    {
        void NavigateToLogin();

        void NavigateToReconnect();

        void NavigateToRegistration();
    }
}
