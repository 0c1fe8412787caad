/*
 * Declares the controls a workspace status page exposes to its presenter: title, message, user
 * name and registration code, errors shown with or without retry, an error icon, and a progress
 * bar. It also covers branding assets and which action buttons and links are shown or hidden.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    public interface IBaseWorkspaceStatusPresenterOutput : IPresenterOutputBase
    {
        void ShowErrorWithRetry(string localizedMessage);
        void ShowErrorWithoutRetry(string localizedMessage);
        void SetUsername(string username);
        void SetRegistrationCode(string registrationCode);
        void ShowErrorIcon();
        void HideActionButton();
        void HideBackToLoginLink();
        void SetMessage(string message);
        void SetTitle(string title);
        void SetReconnectButton();
        void SetChangeRegistrationLink();
        void SetLoginLink();
        void SetCancelButton();
        void StartProgressBar(string username, string regCode);
        void HideActionButtonsAndLinks();
        void SetWsAssets(PlatformWsAssetsDto platformAssets, ClientBrandingDto cobrandingDto);
    }
}
