/*
 * The terminate page's one request: end the current session.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase
{
    public interface ITerminateUseCaseInput : IPresenterInputBase
    {
        void Terminate();
    }
}
