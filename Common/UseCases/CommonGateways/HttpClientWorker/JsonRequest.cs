/*
 * Posts JSON bodies to a region's endpoint and captures the reply as a JsonReply. Both public
 * PostJsonAsync overloads are extension methods on IHttpClientAdapterFactory and share one private
 * method that takes separate tokens for sending and for reading the body. The token overload
 * applies its one token to both steps.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker
{
    // A service's answer, read whatever its status.
    public class JsonReply
    {
        /// <summary>
        /// Status and body text are copied out, so the reply stays usable after the response is
        /// disposed.
        /// </summary>
        public JsonReply(HttpResponseMessage response, string text)
        {
            StatusCode = response.StatusCode;
            ReasonPhrase = response.ReasonPhrase;
            IsSuccessStatusCode = response.IsSuccessStatusCode;
            Text = text;
        }

        public HttpStatusCode StatusCode { get; }

        public string ReasonPhrase { get; }

        public bool IsSuccessStatusCode { get; }

        public string Text { get; }

        // The "error" field of a JSON answer, or null.
        public string ReadErrorCode() => Text.StartsWith("{") ? JsonConvert.DeserializeAnonymousType(Text, new { error = "" })?.error : null;
    }

    public static class JsonRequest
    {
        // Posts a JSON body to a path of the region's endpoint (the default region's when none); the timeout bounds the sending only.
        public static async Task<JsonReply> PostJsonAsync(this IHttpClientAdapterFactory factory, ProxySettings proxySettings,
            Region region, string path, string json, TimeSpan timeout)
        {
            // The source lives until the method returns, after the body has been read, but only
            // the send watches its token.
            using var cancellation = new CancellationTokenSource(timeout);
            return await PostJsonAsync(factory, proxySettings, region, path, json, cancellation.Token, CancellationToken.None).ConfigureAwait(false);
        }

        public static Task<JsonReply> PostJsonAsync(this IHttpClientAdapterFactory factory, ProxySettings proxySettings,
            Region region, string path, string json, CancellationToken cancellationToken)
        {
            // Passing the same token twice lets the caller cancel the body read as well, not just
            // the send.
            return PostJsonAsync(factory, proxySettings, region, path, json, cancellationToken, cancellationToken);
        }

        private static async Task<JsonReply> PostJsonAsync(IHttpClientAdapterFactory factory, ProxySettings proxySettings,
            Region region, string path, string json, CancellationToken sendToken, CancellationToken readToken)
        {
            using var client = factory.Create(proxySettings);
            // The Uri(base, relative) constructor resolves path against the endpoint, so if the
            // endpoint's path has no trailing slash, its last segment is replaced by path.
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri((region ?? Regions.DefaultRegion).Endpoint, path))
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
            using var response = await client.SendAsync(request, sendToken).ConfigureAwait(false);
            // The body is read for every status, so callers also get error JSON in Text.
            return new JsonReply(response, await response.Content.ReadAsStringAsync(readToken).ConfigureAwait(false));
        }
    }
}
