/*
 * Re-authentication screen controller that takes its behaviour from the transition-page base,
 * typed to the re-authenticate presenter, and adds only a status text outlet.
 */
using Foundation;
using AppKit;
using WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.Reauthenticate
{
    [Register("ReauthenticateViewController")]
    public class ReauthenticateViewController :
        BaseTrasitionPageController<IReauthenticatePresenterInput>,
        IReauthenticatePresenterOutput
    {
        [Outlet] private NSTextField StatusTextField { get; set; }

        /// <summary>
        /// Disposes the outlet and sets it to null, so a second call finds null and skips it.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (StatusTextField != null)
            {
                StatusTextField.Dispose();
                StatusTextField = null;
            }
        }
    }
}
