/*
 * Provisions a PCoIP session. It posts the workspace id and session token as JSON to the
 * pcoip/sessions path of the current region, using the saved proxy settings, and turns a
 * successful reply into a PreparedResource. A non-success status becomes a
 * SessionProvisionException; cancellation is passed through the token.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public interface ISessionProvisionGateway
    {
        Task<PreparedResource> ProvisionPcoipSessionAsync(PcoipAllocatedResource resource, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Thrown here only for a non-success HTTP status.
    /// </summary>
    public class SessionProvisionException : Exception
    {
        public SessionProvisionException(string message) : base(message)
        {
        }
    }

    // Asks the PCoIP session broker for the host, port, SNI, connection tag and session id of a new session.
    public class SessionProvisionGateway : ISessionProvisionGateway
    {
        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;

        public SessionProvisionGateway(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
        }

        public async Task<PreparedResource> ProvisionPcoipSessionAsync(PcoipAllocatedResource resource, CancellationToken cancellationToken)
        {
            var region = _settingsInteractor.GetCurrentRegion();
            // Json.NET names the anonymous object's properties after the members, so the body
            // carries WorkspaceId and SessionToken.
            var body = JsonConvert.SerializeObject(new { resource.WorkspaceId, resource.SessionToken });
            var reply = await _httpClientAdapterFactory.PostJsonAsync(_settingsInteractor.GetProxySettings(), region,
                "pcoip/sessions", body, cancellationToken).ConfigureAwait(false);
            if (!reply.IsSuccessStatusCode)
            {
                // The message is the numeric status followed by the reply's error code, or by its
                // reason phrase when there is no code; for example, a 503 without a code gives
                // "503 Service Unavailable".
                throw new SessionProvisionException($"{(int)reply.StatusCode} {reply.ReadErrorCode() ?? reply.ReasonPhrase}");
            }
            // A reply body of JSON null deserializes to null, which is returned as is.
            return JsonConvert.DeserializeObject<PreparedResource>(reply.Text);
        }
    }
}
