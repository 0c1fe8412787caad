/*
 * Contract and HTTP implementation of the call that starts a workspace, with the reply shapes it
 * is read into and the exception carrying a failure code. StartWorkspaceAsync posts the session
 * token as JSON to workspaces/start in the current region through the configured proxy and returns
 * the parsed reply on success. Error statuses, request failures and timeouts become
 * PrepareWorkspaceException, while a cancellation the caller asked for passes through unchanged.
 */
using Newtonsoft.Json;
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

        /// <summary>
        /// A single port, used for both TCP and QUIC when the presenter builds the DCV resource.
        /// </summary>
        public ushort Port { get; set; }

        public string Transport { get; set; }
    }

    // The service refused the request: Code is its error code, or the HTTP status when it could not be reached.
    public class PrepareWorkspaceException : Exception
    {
        /// <summary>
        /// Codes the presenter tells apart; any other code leads to its generic failure message.
        /// </summary>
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
            var region = _settingsInteractor.GetCurrentRegion();
            // Newtonsoft keeps the property name as written, giving {"SessionToken": "..."}.
            var body = JsonConvert.SerializeObject(new { SessionToken = sessionToken });
            try
            {
                var reply = await _httpClientAdapterFactory.PostJsonAsync(_settingsInteractor.GetProxySettings(), region,
                    "workspaces/start", body, cancellationToken).ConfigureAwait(false);
                if (!reply.IsSuccessStatusCode)
                {
                    // When ReadErrorCode returns null, the status name is used instead: a bare 404
                    // gives Code NotFound and Message "404 ".
                    var error = reply.ReadErrorCode();
                    throw new PrepareWorkspaceException(error ?? reply.StatusCode.ToString(), $"{(int)reply.StatusCode} {error}");
                }
                return JsonConvert.DeserializeObject<WorkspaceStartResponse>(reply.Text);
            }
            catch (Exception e) when (e is HttpRequestException || (e is TaskCanceledException && !cancellationToken.IsCancellationRequested))
            {
                // Reached for HttpRequestException or a TaskCanceledException the caller did not
                // request, such as a timeout, with Code set to the exception type name; a
                // PrepareWorkspaceException thrown above does not match the filter and propagates
                // as is, and a requested cancellation reaches the presenter's
                // OperationCanceledException handler.
                throw new PrepareWorkspaceException(e.GetType().Name, e.Message);
            }
        }
    }
}
