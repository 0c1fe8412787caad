using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public class SessionProvisionPresenter : PresenterBase<ISessionProvisionPresenterOutput>, ISessionProvisionPresenterInput
    {
        public void Initialise(PcoipAllocatedResource pcoipAllocatedResource)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public void CancelOperation()
        {
            throw new NotImplementedException();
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
    }
}
