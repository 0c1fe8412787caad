/*
 * Contracts around the menu: input from the view for the first render and for clicks, output that
 * draws a MenusDto, the disconnect action, and the router that every navigation item calls.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public interface IMenuPresenterInput
    {
        void InitMenuRendering();

        void OnMenuItemClick(ActionContext actionContext);
    }

    public interface IMenuPresenterOutput
    {
        void RenderMenu(MenusDto menu);
    }

    public interface IDisconnectWorkspaceMenuAction
    {
        void DisconnectWorkspace();
    }

    public interface IMenuRouter
    {
        void ShowAboutWorkspaceDialog();

        void QuitWorkspace();

        void ShowRegistrationManagementDialog();

        void NavigateToRegisterUseCase();

        void NavigateToChangeLanguageUseCase();

        void NavigateToProxySettingsUseCase();

        void NavigateToStreamingSettingsUseCase();

        void NavigateToKeySettingsUseCase();

        void NavigateToAutoLogUploadUseCase();

        /// <summary>
        /// The only router method given the clicked item's ActionContext, so it can act on the item
        /// that was chosen.
        /// </summary>
        void NavigateToDeviceRedirectionUseCase(ActionContext actionContext);

        void NavigateToHealthCheckUseCase();

        void NavigateToWorkspaceInfoUseCase();

        void NavigateToRebootUseCase();

        void NavigateToRebuildUseCase();

        void ShowChangeComputeTypeDialog();

        void NavigateToIncreaseVolumeSizeUseCase();

        void NavigateToSwitchRunningModeUseCase();

        /// <summary>
        /// The menu's end-session item passes false.
        /// </summary>
        void NavigateToEndPoolsSessionUseCase(bool shouldQuitApplication);

        void SendFeedback();

        void OpenUserGuidePage();
    }
}
