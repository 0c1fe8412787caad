using System.Text;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    public interface IPrepareWorkspaceGateway
    {
        Task<WorkspaceStartResponse> StartWorkspaceAsync(string sessionToken, CancellationToken cancellationToken);
    }

    public class WorkspaceStartResponse
    {
        public WorkspaceDto Workspace { get; set; }

        public DcvSessionDto Dcv { get; set; }
    }

    public class WorkspaceDto
    {
        public string WorkspaceId { get; set; }

        public string State { get; set; }

        public string Protocol { get; set; }
    }

    public class DcvSessionDto
    {
        public string SessionId { get; set; }

        public string AuthBlob { get; set; }

        public string GatewayToken { get; set; }

        public string GatewayHost { get; set; }

        public ushort Port { get; set; }

        public string Transport { get; set; }
    }

    // The service refused the request: Code is its error code, or the HTTP status when it could not be reached.
    public class PrepareWorkspaceException : Exception
    {
        public const string InvalidSession = "INVALID_SESSION";
        public const string WorkspaceNotFound = "WORKSPACE_NOT_FOUND";

        public PrepareWorkspaceException(string code, string message) : base(message)
        {
            Code = code;
        }

        public string Code { get; }
    }

    // Starts or resumes the signed-in user's workspace; an available one comes back with its streaming session.
    public class PrepareWorkspaceGateway : IPrepareWorkspaceGateway
    {
        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;

        public PrepareWorkspaceGateway(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
        }

        public async Task<WorkspaceStartResponse> StartWorkspaceAsync(string sessionToken, CancellationToken cancellationToken)
        {
            var region = _settingsInteractor.GetCurrentRegion() ?? Regions.DefaultRegion;
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(region.Endpoint, "workspaces/start"))
            {
                Content = new StringContent(JsonConvert.SerializeObject(new { SessionToken = sessionToken }), Encoding.UTF8, "application/json")
            };
            try
            {
                using var client = _httpClientAdapterFactory.Create(_settingsInteractor.GetProxySettings());
                using var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    var error = text.StartsWith("{") ? JsonConvert.DeserializeAnonymousType(text, new { error = "" })?.error : null;
                    throw new PrepareWorkspaceException(error ?? response.StatusCode.ToString(), $"{(int)response.StatusCode} {error}");
                }
                return JsonConvert.DeserializeObject<WorkspaceStartResponse>(text);
            }
            catch (HttpRequestException e)
            {
                throw new PrepareWorkspaceException(nameof(HttpRequestException), e.Message);
            }
        }
    }
}
