/*
 * Reconnect screen controller: behaviour comes from the transition-page base typed to the
 * reconnect presenter input, plus one status text outlet.
 */
using WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase;
using Foundation;
using AppKit;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;

namespace WorkSpacesClient.macOS.UseCases.ReconnectUseCase
{
    [Register("ReconnectViewController")]
    public class ReconnectViewController : BaseTrasitionPageController<IReconnectPresenterInput>, IReconnectPresenterOutput
    {
        [Outlet] private NSTextField StatusText { get; set; }

        /// <summary>
        /// Disposes the outlet and nulls the reference, so repeat calls find null and do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (StatusText != null)
            {
                StatusText.Dispose();
                StatusText = null;
            }
        }
    }
}
