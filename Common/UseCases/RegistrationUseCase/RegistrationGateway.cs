/*
 * Looks up a registration code, fetches the code's sign-in methods and branding, and downloads raw
 * files. Every request goes through SendAsync, which builds a new HTTP client from the current
 * proxy settings and cancels the request after 30 seconds. GetAsync places the escaped code in a
 * path under the region's endpoint. It maps a 404 to InvalidRegistrationCodeException, throws on
 * any other non-success status and deserializes the JSON body into the DTO asked for. The
 * registration presenters consume these DTOs and this exception.
 */
using System.Net;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    public class RegistrationInfoDto
    {
        public string RegistrationCode { get; set; }

        public string OrganisationName { get; set; }

        public Region Region { get; set; }

        public string FriendlyRegionName { get; set; }

        public string DirectoryId { get; set; }

        public bool RememberMeAllowed { get; set; }
    }

    public class AuthenticationMethodsDto
    {
        public string DirectoryId { get; set; }

        public List<string> Methods { get; set; } = new List<string>();
    }

    public class InvalidRegistrationCodeException : Exception
    {
        public InvalidRegistrationCodeException(string registrationCode)
            : base($"Registration code {registrationCode} is not valid")
        {
        }
    }

    // The registration and customization services: a registration code tells the region, directory, sign-in
    // methods and branding. Before a code is registered its region is unknown: the default region answers.
    public class RegistrationGateway
    {
        /// <summary>
        /// The token passed with each request is cancelled once this span has elapsed.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;

        public RegistrationGateway(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
        }

        /// <summary>
        /// The empty path leaves the URL ending in a slash after the escaped code.
        /// </summary>
        public Task<RegistrationInfoDto> GetRegistrationAsync(string registrationCode)
            => GetAsync<RegistrationInfoDto>(Regions.DefaultRegion, registrationCode, string.Empty);

        public Task<AuthenticationMethodsDto> GetAuthenticationMethodsAsync(string registrationCode, Region region)
            => GetAsync<AuthenticationMethodsDto>(region, registrationCode, "authentication-methods");

        public Task<ClientBrandingDto> GetBrandingAsync(string registrationCode, Region region)
            => GetAsync<ClientBrandingDto>(region, registrationCode, "branding");

        /// <summary>
        /// Uses the same proxy and timeout as GetAsync, but a 404 gets no special case and fails
        /// like any other non-success status. new Uri throws for a relative or malformed string.
        /// </summary>
        public async Task<byte[]> DownloadAsync(string url)
        {
            using var response = await SendAsync(new Uri(url)).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        private async Task<T> GetAsync<T>(Region region, string registrationCode, string path)
        {
            // A null region falls back to the default. EscapeDataString keeps the code inside one
            // path segment: "a/b c" becomes "a%2Fb%20c". The path is resolved relative to the
            // endpoint, so the endpoint's own last segment survives only if it ends with a slash.
            var uri = new Uri((region ?? Regions.DefaultRegion).Endpoint, $"registrations/{Uri.EscapeDataString(registrationCode)}/{path}");
            using var response = await SendAsync(uri).ConfigureAwait(false);
            // Checked before EnsureSuccessStatusCode, which would otherwise throw a plain
            // HttpRequestException for a 404.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new InvalidRegistrationCodeException(registrationCode);
            }
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        private async Task<HttpResponseMessage> SendAsync(Uri uri)
        {
            // A fresh client per request picks up proxy changes made since the last call.
            using var client = _httpClientAdapterFactory.Create(_settingsInteractor.GetProxySettings());
            using var cancellation = new CancellationTokenSource(Timeout);
            return await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, uri), cancellation.Token).ConfigureAwait(false);
        }
    }
}
