using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reconnect
{
    public class ReconnectPresenter : PresenterBase<IReconnectPresenterOutput>, IReconnectPresenterInput
    {
        private ReconnectAuthenticationMethod _method;

        public void Initialise(ReconnectAuthenticationMethod method)
        {
            _method = method;
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
