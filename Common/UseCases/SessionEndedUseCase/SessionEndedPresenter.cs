using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public class SessionEndedPresenter : PresenterBase<ISessionEndedPresenterOutput>, ISessionEndedPresenterInput
    {
        private DisconnectReason _disconnectReason;
        private string _reasonDetails;

        public void SetDisconnectReason(DisconnectReason disconnectReason)
        {
            _disconnectReason = disconnectReason;
        }

        public void SetReasonDetails(string reasonDetails)
        {
            _reasonDetails = reasonDetails;
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public void UpdateUI()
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
