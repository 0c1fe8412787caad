/*
 * Drives the reconnecting page. When the use case begins, it titles the view and returns the task
 * of AuthenticateManager's silent sign-in, so whoever awaits BeginUseCase waits for the whole
 * attempt.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reconnect
{
    // Reconnects to the workspace with the current session; without one, the sign-in starts over.
    public class ReconnectPresenter : PresenterBase<IReconnectPresenterOutput>, IReconnectPresenterInput
    {
        private readonly AuthenticateManager _authenticateManager;
        private ReconnectAuthenticationMethod _method;

        public ReconnectPresenter(AuthenticateManager authenticateManager)
        {
            _authenticateManager = authenticateManager;
        }

        public void Initialise(ReconnectAuthenticationMethod method)
        {
            _method = method;
        }

        public override Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.RECONNECTING);
            // The lambda is evaluated on each call, so it reports whether this presenter has been
            // disposed by then rather than at the start.
            return _authenticateManager.SignInSilentlyAsync(() => IsDisposed);
        }
    }
}
