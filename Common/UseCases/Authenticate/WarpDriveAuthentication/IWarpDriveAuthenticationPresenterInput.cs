/*
 * Declares what the WarpDrive sign-in view calls on its presenter: navigation checks, JavaScript
 * callback messages, remember-me changes, legal banner HTML building, retries, switching
 * registration code and page refresh control.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public interface IWarpDriveAuthenticationPresenterInput : IPresenterInputBase
    {
        string CreateLegalBannerHtmlString(string legalText, bool isCobranded, string legalTextViewer);
        void HandleJSCallback(string message);
        void PauseAuthPageRefresh();
        void Retry();
        void SelectRegistrationCode();
        Task SetRememberMeFromUiAsync(bool userEnabled);
        bool ShouldStopNavigating(Uri url);
        void StartAuthPageRefresh();
        void WebPageNavigating(Uri url);
    }
}
