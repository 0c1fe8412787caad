using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate
{
    public class ReauthenticatePresenter : PresenterBase<IReauthenticatePresenterOutput>, IReauthenticatePresenterInput
    {
        private ReauthenticateAuthenticationMethod _method;

        public void Initialise(ReauthenticateAuthenticationMethod method)
        {
            _method = method;
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
