/*
 * Sets the signing-in title and hands the rest of the work to
 * AuthenticateManager.SignInSilentlyAsync.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate
{
    // Signs the user in again with the session kept from the last sign-in; without one, the sign-in starts over.
    public class ReauthenticatePresenter : PresenterBase<IReauthenticatePresenterOutput>, IReauthenticatePresenterInput
    {
        private readonly AuthenticateManager _authenticateManager;
        private ReauthenticateAuthenticationMethod _method;

        public ReauthenticatePresenter(AuthenticateManager authenticateManager)
        {
            _authenticateManager = authenticateManager;
        }

        public void Initialise(ReauthenticateAuthenticationMethod method)
        {
            _method = method;
        }

        public override Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGNING_IN);
            // IsDisposed is passed as a lambda so each check reads its value after the await
            // rather than once now; returning the task lets the caller await the whole silent
            // sign-in.
            return _authenticateManager.SignInSilentlyAsync(() => IsDisposed);
        }
    }
}
