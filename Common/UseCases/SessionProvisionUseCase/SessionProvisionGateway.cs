using System.Text;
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
            var region = _settingsInteractor.GetCurrentRegion() ?? Regions.DefaultRegion;
            var body = JsonConvert.SerializeObject(new { resource.WorkspaceId, resource.SessionToken });
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(region.Endpoint, "pcoip/sessions"))
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            };
            using var client = _httpClientAdapterFactory.Create(_settingsInteractor.GetProxySettings());
            using var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                var error = text.StartsWith("{") ? JsonConvert.DeserializeAnonymousType(text, new { error = "" })?.error : null;
                throw new SessionProvisionException($"{(int)response.StatusCode} {error ?? response.ReasonPhrase}");
            }
            return JsonConvert.DeserializeObject<PreparedResource>(text);
        }
    }
}
