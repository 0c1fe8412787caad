/*
 * Holds what the error view renders: the texts, which action button appears and its handler, and
 * which extra buttons and icons show. ErrorPresenter leaves ButtonAction null when no action
 * button is offered.
 */
namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public class ErrorUiContextDTO
    {
        public string ErrorTitle { get; set; }
        public string LocalizedErrorDescription { get; set; }
        public ButtonType ActionButtonType { get; set; }
        public Action ButtonAction { get; set; }
        public bool ShouldShowReconnectButton { get; set; }
        public bool ShouldShowBackToLogin { get; set; }
        public bool ShouldShowChangeRegistrationButton { get; set; }
        public bool ShouldShowNoNetworkIcon { get; set; }
        public bool ShouldShowInfomationalIcon { get; set; }
    }
}
