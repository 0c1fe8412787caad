/*
 * Exchanges JSON with the authentication service of the current region. Every request goes through
 * PostAsync, which turns a non-success reply into an AuthenticateException carrying the status and
 * body. A successful token or renew reply is stored in the shared session manager, so presenters
 * and later renewals read the same token and user name. Browser sign-in takes two calls in order:
 * StartSsoAsync keeps the state the service issued, and CompleteSsoAsync accepts, just once, only
 * an answer carrying that same state.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor
{
    /// <summary>
    /// Carries the HTTP status for refused replies; the status is null for a state mismatch and
    /// Unauthorized when there is no token to renew.
    /// </summary>
    public class AuthenticateException : Exception
    {
        public AuthenticateException(HttpStatusCode? statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode? StatusCode { get; }
    }

    // Signs the user in with the WorkSpaces authentication service of the current registration and keeps the session token.
    public class AuthenticateInteractor
    {
        /// <summary>
        /// Per-request timeout handed to the HTTP adapter.
        /// </summary>
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ISessionManager _sessionManager;
        /// <summary>
        /// State of the pending browser sign-in, or null when none is pending. A new StartSsoAsync
        /// overwrites it, so only the latest attempt can complete.
        /// </summary>
        private string _pendingSsoState;

        public AuthenticateInteractor(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor,
            ISessionManager sessionManager)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
            _sessionManager = sessionManager;
        }

        public string RegistrationCode => _settingsInteractor.GetRegistrations().FirstOrDefault()?.RegistrationCode;

        /// <summary>
        /// Uses the default region's endpoint when no region is set. The path is resolved relative
        /// to that endpoint, so a leading slash replaces the endpoint's own path, while a path
        /// without one is appended to it.
        /// </summary>
        public Uri ServiceUri(string path) => new Uri((_settingsInteractor.GetCurrentRegion() ?? Regions.DefaultRegion).Endpoint, path);

        // Asks for the identity provider's sign-in page; the user signs in there in the browser.
        public async Task<(SSOUrl Url, TimeSpan Lifetime)> StartSsoAsync()
        {
            var reply = await PostAsync("auth/sso/start", new JObject { ["registrationCode"] = RegistrationCode }).ConfigureAwait(true);
            _pendingSsoState = (string)reply["state"];
            // expiresIn is read in seconds; e.g. 300 gives a lifetime of five minutes.
            return (new SSOUrl { Url = (string)reply["url"] }, TimeSpan.FromSeconds((int)reply["expiresIn"]));
        }

        // The browser came back with workspaces://…?code=…&state=…: the code is exchanged for a session.
        public Task CompleteSsoAsync(StartUpConfigDto dto)
        {
            // Rejects when nothing was started or the state differs. The pending state is cleared
            // before the exchange, so the same answer cannot be used twice, even if the exchange
            // then fails.
            if (_pendingSsoState == null || dto.SsoState != _pendingSsoState)
            {
                throw new AuthenticateException(null, "The sign-in answer does not belong to the sign-in that was started");
            }
            _pendingSsoState = null;
            return SignInWithCodeAsync(dto.SsoAuthCode, dto.SsoState);
        }

        public async Task SignInWithCodeAsync(string code, string state)
        {
            var reply = await PostAsync("auth/token", new JObject { ["code"] = code, ["state"] = state }).ConfigureAwait(true);
            SetSession(reply);
        }

        // Renews the session token kept from the last sign-in, without asking the user.
        public async Task RenewSessionAsync()
        {
            // With no token held, this fails as Unauthorized without sending any request.
            if (string.IsNullOrEmpty(_sessionManager.AuthToken))
            {
                throw new AuthenticateException(HttpStatusCode.Unauthorized, "No session to renew");
            }
            var reply = await PostAsync("auth/session/renew", new JObject { ["sessionToken"] = _sessionManager.AuthToken }).ConfigureAwait(true);
            SetSession(reply);
        }

        /// <summary>
        /// Clears only the token and user name; CurrentSession is left as it is.
        /// </summary>
        public void SignOut()
        {
            _sessionManager.AuthToken = null;
            _sessionManager.UserName = null;
        }

        private void SetSession(JObject reply)
        {
            // Fields missing from the reply are stored as null.
            _sessionManager.AuthToken = (string)reply["sessionToken"];
            _sessionManager.UserName = (string)reply["userName"];
            Log.Info("Signed in as {0}", _sessionManager.UserName);
        }

        public async Task<JObject> PostAsync(string path, JObject body)
        {
            // Proxy and region are read again for each request, so changed settings apply to the
            // next call.
            var reply = await _httpClientAdapterFactory.PostJsonAsync(_settingsInteractor.GetProxySettings(), _settingsInteractor.GetCurrentRegion(),
                path, body.ToString(), RequestTimeout).ConfigureAwait(true);
            if (!reply.IsSuccessStatusCode)
            {
                // The response body is logged and becomes the exception message.
                Log.Warning("Authentication request {0} refused: {1} {2}", path, (int)reply.StatusCode, reply.Text);
                throw new AuthenticateException(reply.StatusCode, reply.Text);
            }
            // A success body that is not a JSON object makes JObject.Parse throw its own
            // exception, not AuthenticateException.
            return JObject.Parse(reply.Text);
        }
    }
}
