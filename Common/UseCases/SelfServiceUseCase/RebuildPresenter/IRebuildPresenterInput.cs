/*
 * Adds one call, Rebuild, to the base presenter input contract.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public interface IRebuildPresenterInput : IPresenterInputBase
    {
        void Rebuild();
    }
}
