/*
 * Reuses the transition page controller for the pre-session screen, inheriting its spinner,
 * focused title and announced SetTitle. It adds a StatusView outlet of type BeginPreSessionView,
 * which ReleaseDesignerOutlets disposes and clears.
 */
using Foundation;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase
{
    [Register("BeginPreSessionViewController")]
    public class BeginPreSessionViewController : BaseTrasitionPageController<
        IBeginPreSessionPresenterInput>, IBeginPreSessionPresenterOutput, IBaseTransitionPresenterOutput
        
    {
        [Outlet]
        BeginPreSessionView StatusView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (StatusView != null)
            {
                StatusView.Dispose();
                StatusView = null;
            }
        }
    }
}
