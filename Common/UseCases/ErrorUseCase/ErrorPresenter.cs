using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    public class ErrorPresenter : PresenterBase<IErrorPresenterOutput>, IErrorPresenterInput
    {
        private ErrorContextDto _context;

        public void SetErrorContext(ErrorContextDto context)
        {
            _context = context;
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            throw new NotImplementedException();
        }

        public void NavigateToReconnectUseCase()
        {
            throw new NotImplementedException();
        }

        public void NavigateToRegistrationUseCase()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
