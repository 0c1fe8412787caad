/*
 * Extends the base status output with one call that hands the view its whole error layout.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public interface IErrorPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
        void SetErrorContext(ErrorUiContextDTO context);
    }
}
