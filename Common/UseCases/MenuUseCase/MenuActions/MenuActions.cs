/*
 * Menu actions carried out by the window side: toggling full screen and sending Ctrl+Alt+Delete.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions
{
    public interface IToggleFullScreenMenuAction
    {
        void ToggleFullScreenMode();
    }

    public interface ISendCtrlAltDeleteMenuAction
    {
        void SendCtrlAltDelete();
    }
}
