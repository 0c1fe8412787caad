/*
 * Adds one call, Reboot, to the base presenter input contract.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public interface IRebootPresenterInput : IPresenterInputBase
    {
        void Reboot();
    }
}
