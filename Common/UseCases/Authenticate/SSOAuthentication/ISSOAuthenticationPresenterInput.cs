/*
 * Declares what the SSO sign-in view can ask of its presenter: retry, pause or start page refresh,
 * switch registration code, or show the timeout page.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public interface ISSOAuthenticationPresenterInput : IPresenterInputBase
    {
        void NavigateToPageLoadedTimeOutErrorPage();
        void PauseAuthPageRefresh();
        void Retry();
        void SelectRegistrationCode();
        void StartAuthPageRefresh();
    }
}
