using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase
{
    public class TerminateUseCase : PresenterBase<ITerminateUseCaseOutput>, ITerminateUseCaseInput
    {
        public void Terminate()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
