/*
 * Marker interface for the homerun presenter's input; it adds nothing to the base.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunPresenterInput : IPresenterInputBase
    {
    }
}
