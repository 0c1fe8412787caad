/*
 * Defines the self-service request and reply shapes and the gateway that posts them. Both public
 * gateway calls go through SendAsync, which fills in the session token and workspace id from
 * ISessionManager and serializes the request without null fields. It then posts to the current
 * region with a 30 second send timeout and deserializes ResourceDetails. Failures surface as
 * ResourceActionException, whose Code tells apart a missing session, a service error code, an HTTP
 * status name and a transport failure.
 */
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction
{
    public enum ResourceActionType
    {
        REBOOT,
        REBUILD,
        MODIFY_COMPUTE_TYPE,
        MODIFY_VOLUME_SIZE,
        MODIFY_RUNNING_MODE,
        TERMINATE_SESSION
    }

    public class ResourceActionRequest
    {
        public string SessionToken { get; set; }

        public string WorkspaceId { get; set; }

        /// <summary>
        /// StringEnumConverter writes the action by name, such as REBOOT, instead of its number; a
        /// null action is left out by the gateway's serializer settings.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ResourceActionType? Action { get; set; }

        public string ComputeType { get; set; }

        public string RunningMode { get; set; }

        public int? RootVolumeSizeGib { get; set; }

        public int? UserVolumeSizeGib { get; set; }
    }

    public class ComputeTypeDescription
    {
        public string Name { get; set; }

        public int Vcpu { get; set; }

        public int MemoryGib { get; set; }
    }

    public class ResourceDetails
    {
        public string ResourceId { get; set; }

        public string ResourceName { get; set; }

        public string ResourceType { get; set; }

        public string State { get; set; }

        public string ComputeType { get; set; }

        public string RunningMode { get; set; }

        public int RootVolumeSizeGib { get; set; }

        public int UserVolumeSizeGib { get; set; }

        public string IpAddress { get; set; }

        public string Ipv6Address { get; set; }

        /// <summary>
        /// Starts as an empty list, so a reply that omits ComputeTypes still gives a non-null list.
        /// </summary>
        public List<ComputeTypeDescription> ComputeTypes { get; set; } = new List<ComputeTypeDescription>();
    }

    // The broker refused the request or could not be reached; Code is the service's error code (or the HTTP failure).
    public class ResourceActionException : Exception
    {
        public const string InvalidState = "INVALID_STATE";
        public const string InvalidParameter = "INVALID_PARAMETER";
        /// <summary>
        /// Raised by SendAsync itself when the session has no resource id, before any request is
        /// made.
        /// </summary>
        public const string NoSession = "NO_SESSION";

        public ResourceActionException(string code, string message) : base(message)
        {
            Code = code;
        }

        public string Code { get; }
    }

    public interface IPerformResourceActionGateway
    {
        Task<ResourceDetails> DescribeResourceAsync();

        Task<ResourceDetails> PerformResourceActionAsync(ResourceActionRequest request);
    }

    // Sends the self-service requests for the workspace of the current session to the WorkSpaces broker.
    public class PerformResourceActionGateway : IPerformResourceActionGateway
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Ignoring nulls keeps unset fields, such as the sizes or the action of a describe
        /// request, out of the JSON.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ISessionManager _sessionManager;

        public PerformResourceActionGateway(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor,
            ISessionManager sessionManager)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
            _sessionManager = sessionManager;
        }

        public Task<ResourceDetails> DescribeResourceAsync()
        {
            return SendAsync("selfservice/describe", new ResourceActionRequest());
        }

        public Task<ResourceDetails> PerformResourceActionAsync(ResourceActionRequest request)
        {
            Log.Info("Self-service action {0} requested", request.Action);
            return SendAsync("selfservice/action", request);
        }

        private async Task<ResourceDetails> SendAsync(string path, ResourceActionRequest body)
        {
            // The token is written onto the caller's request object, so the instance passed in is
            // changed.
            body.SessionToken = _sessionManager.AuthToken;
            // This throw happens outside the try, so a missing session or resource keeps Code
            // NO_SESSION and is not turned into ServiceUnavailable.
            body.WorkspaceId = _sessionManager.CurrentSession?.StreamableResource?.ResourceId
                ?? throw new ResourceActionException(ResourceActionException.NoSession, "There is no workspace session");
            var region = _settingsInteractor.GetCurrentRegion();
            var json = JsonConvert.SerializeObject(body, Settings);
            try
            {
                var reply = await _httpClientAdapterFactory.PostJsonAsync(_settingsInteractor.GetProxySettings(), region, path, json, Timeout)
                    .ConfigureAwait(false);
                if (!reply.IsSuccessStatusCode)
                {
                    // A body that does not start with a brace gives an empty ErrorResponse; a body
                    // that starts with one but is malformed throws JsonException, which ends in
                    // the ServiceUnavailable case below.
                    var error = (reply.Text.StartsWith("{") ? JsonConvert.DeserializeObject<ErrorResponse>(reply.Text) : null) ?? new ErrorResponse();
                    Log.Warning("Self-service request {0} refused: {1} {2} {3}", path, (int)reply.StatusCode, error.Error, error.Message);
                    // Without an error field, Code becomes the status name, so a 403 reply with a
                    // plain body gives Code Forbidden and no service message.
                    throw new ResourceActionException(error.Error ?? reply.StatusCode.ToString(), error.Message);
                }
                // A success body that is not valid JSON throws JsonException and is handled below;
                // an empty body deserializes to null, which is returned.
                return JsonConvert.DeserializeObject<ResourceDetails>(reply.Text);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException)
            {
                // Transport errors, timeouts and unreadable JSON are all reported as
                // ServiceUnavailable with the original message; the ResourceActionException thrown
                // above for a refusal does not match the filter and passes through as it is.
                Log.Error("Self-service request {0} failed: {1}", path, e.Message);
                throw new ResourceActionException(HttpStatusCode.ServiceUnavailable.ToString(), e.Message);
            }
        }

        private class ErrorResponse
        {
            public string Error { get; set; }

            public string Message { get; set; }
        }
    }
}
