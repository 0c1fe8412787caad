/*
 * Looks up the sign-in methods the first stored registration allows and routes to the next use
 * case. BeginUseCase sets the title and asks RegistrationGateway for the methods of that
 * registration's code and region. It then goes to registration when nothing is stored, to the
 * error page when the lookup fails, or to authentication with the known methods and
 * StartUpConfigDto. The lookup failures it catches become an ErrorContextDto instead of being
 * rethrown.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    // The spinner page between registration and sign-in: resolves the current registration's
    // authentication methods, then hands them to authentication.
    public class BeginPreSessionPresenter : PresenterBase<IBeginPreSessionPresenterOutput>, IBeginPreSessionPresenterInput
    {
        private readonly IBeginPreSessionRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly RegistrationGateway _registrationGateway;
        private WarpdriveSuccessAuthCredentials _warpDriveAuthInfo;

        public BeginPreSessionPresenter(IBeginPreSessionRouter router, ISettingsInteractor settingsInteractor, RegistrationGateway registrationGateway)
        {
            _router = router;
            _settingsInteractor = settingsInteractor;
            _registrationGateway = registrationGateway;
        }

        /// <summary>
        /// Forwarded unchanged to the authentication route; a null value is passed on as it is.
        /// </summary>
        public StartUpConfigDto StartUpConfigDto { get; set; }

        public void SetWarpDriveAuthInfo(WarpdriveSuccessAuthCredentials warpDriveAuthInfo)
        {
            _warpDriveAuthInfo = warpDriveAuthInfo;
        }

        public override async Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.BEGIN_PRE_SESSION_TITLE);
            // Only the first registration is used; with none stored, the user is sent to register
            // and no lookup is made.
            var registration = _settingsInteractor.GetRegistrations().FirstOrDefault();
            if (registration == null)
            {
                _router.NavigateToRegisterUseCase();
                return;
            }

            AuthenticationMethodsDto resolved = null;
            ErrorContextDto error = null;
            try
            {
                // ConfigureAwait(true) resumes on the captured synchronization context, so Output
                // and the router are called back there after the network wait.
                resolved = await _registrationGateway.GetAuthenticationMethodsAsync(registration.RegistrationCode, registration.Region).ConfigureAwait(true);
            }
            catch (InvalidRegistrationCodeException e)
            {
                Log.Warning(e.Message);
                // A code the service rejects gets no refresh option, unlike the network case
                // below.
                error = new ErrorContextDto { Message = LocalizedStrings.REGISTRATION_ERROR_INVALID_CODE };
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException)
            {
                Log.Warning("Authentication methods not resolved", e);
                // Network failures, timeouts and unreadable JSON all appear as one refreshable
                // network error; other exceptions are not caught and leave BeginUseCase faulted.
                error = new ErrorContextDto { Message = LocalizedStrings.REGISTRATION_ERROR_NETWORK, CanRefresh = true, IsNetworkError = true };
            }
            // The page may have been closed during the await; in that case nothing is routed,
            // neither the error nor the next use case.
            if (IsDisposed)
            {
                return;
            }
            if (error != null)
            {
                _router.NavigateToErrorUseCase(error);
                return;
            }

            // Unknown names map to null and are dropped, so Methods ["SSO", "Foo"] passes on a
            // single SSOAuthenticationMethod; an empty result is still routed to authentication.
            var methods = resolved.Methods.Select(ToAuthenticationMethod).Where(m => m != null).ToList();
            // Logs the raw names, including any that were skipped.
            Log.Info("Authentication methods of directory {0}: {1}", resolved.DirectoryId, string.Join(", ", resolved.Methods));
            _router.NavigateToAuthenticationUseCase(methods, StartUpConfigDto);
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "sso" counts as unknown.
        /// </summary>
        private static BaseAuthenticationMethod ToAuthenticationMethod(string method)
        {
            switch (method)
            {
                case "Device":
                    return new DeviceAuthenticationMethod();
                case "SSO":
                    return new SSOAuthenticationMethod();
                case "WarpDrive":
                    return new WarpDriveAuthenticationMethod();
                default:
                    Log.Warning("Unknown authentication method {0} skipped", method);
                    return null;
            }
        }
    }
}
