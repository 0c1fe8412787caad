/*
 * Runs the sign-in as a queue. ProceedTo loads the methods, each ProceedToNext routes to the
 * screen for the next one, and an empty queue routes to completion. Screens such as
 * DeviceAuthenticationPresenter call ProceedToNext after their step succeeds, which drives the
 * next step. SignInSilentlyAsync is a separate path that renews a kept session instead of walking
 * the queue.
 */
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    // Walks the registration's authentication methods in order; when the last one succeeds, the workspace is prepared.
    public class AuthenticateManager : IAuthenticateManager
    {
        private readonly IAuthenticateRouter _router;
        private readonly AuthenticateInteractor _authenticateInteractor;
        /// <summary>
        /// Methods still to run; the head is removed when its screen is opened, not when it
        /// succeeds.
        /// </summary>
        private readonly Queue<BaseAuthenticationMethod> _pending = new Queue<BaseAuthenticationMethod>();
        private StartUpConfigDto _startUpConfigDto;

        public AuthenticateManager(IAuthenticateRouter router, AuthenticateInteractor authenticateInteractor)
        {
            _router = router;
            _authenticateInteractor = authenticateInteractor;
        }

        /// <summary>
        /// Copy of the last list given to ProceedTo, in order; empty until then.
        /// </summary>
        public IReadOnlyList<BaseAuthenticationMethod> Methods { get; private set; } = Array.Empty<BaseAuthenticationMethod>();

        public void BeginReauthenticate()
        {
            // With the queue emptied, a later ProceedToNext without a new ProceedTo goes straight
            // to completion.
            _pending.Clear();
            _router.NavigateToReauthenticate();
        }

        public void ProceedTo(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto)
        {
            // ToList copies the input, so later changes to the caller's sequence don't affect the
            // run; null becomes an empty list and ends on the error screen.
            Methods = methods?.ToList() ?? new List<BaseAuthenticationMethod>();
            _startUpConfigDto = startUpConfigDto;
            _pending.Clear();
            foreach (var method in Methods)
            {
                _pending.Enqueue(method);
            }
            // With no method there is nothing to complete, so the error screen is shown with
            // CanRefresh set to true.
            if (_pending.Count == 0)
            {
                Log.Error("The registration offers no authentication method");
                _router.NavigateToErrorUseCase(new ErrorContextDto
                {
                    Title = LocalizedStrings.SIGN_IN_FAILED_TITLE,
                    Message = LocalizedStrings.SIGN_IN_FAILED,
                    CanRefresh = true
                });
                return;
            }
            // Example: for methods Device then SSO, this call opens device authentication, its
            // success opens SSO, and SSO's success finds the queue empty and completes.
            ProceedToNext();
        }

        // Called when the current method has succeeded.
        public void ProceedToNext()
        {
            // Reached when the screen of the last dequeued method calls back.
            if (!_pending.TryDequeue(out var method))
            {
                Log.Info("Authentication complete");
                _router.NavigateToAuthenticationCompleteUseCase();
                return;
            }
            Log.Info("Authenticating with {0}", method.GetType().Name);
            switch (method)
            {
                case DeviceAuthenticationMethod device:
                    _router.NavigateToDeviceAuth(device, _startUpConfigDto);
                    break;
                case SSOAuthenticationMethod sso:
                    _router.NavigateToSSO(sso, _startUpConfigDto);
                    break;
                case WarpDriveAuthenticationMethod warpDrive:
                    _router.NavigateToWarpDrive(warpDrive, _startUpConfigDto);
                    break;
                case ReconnectAuthenticationMethod reconnect:
                    _router.NavigateToReconnect(reconnect);
                    break;
                // Matched by type only; the method object isn't passed to the router.
                case ReauthenticateAuthenticationMethod:
                    _router.NavigateToReauthenticate();
                    break;
            }
        }

        // Renews the kept session without asking the user: then the workspace is prepared, otherwise the user signs in again.
        public async Task SignInSilentlyAsync(Func<bool> cancelled)
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the router is called
                // from the same context as the caller.
                await _authenticateInteractor.RenewSessionAsync().ConfigureAwait(true);
            }
            catch (Exception e) when (e is HttpRequestException || e is AuthenticateException || e is OperationCanceledException)
            {
                Log.Warning("The session could not be renewed, signing in again", e);
                // The sign-out happens even when cancelled; only the navigation depends on
                // cancelled.
                _authenticateInteractor.SignOut();
                // Checked after the await because the calling screen may have closed in the
                // meantime; nothing navigates then.
                if (!cancelled())
                {
                    _router.NavigateToBeginPreSessionUseCase();
                }
                return;
            }
            if (!cancelled())
            {
                _router.NavigateToAuthenticationCompleteUseCase();
            }
        }
    }
}
