/*
 * Wraps HttpClient behind small interfaces, so callers send through an adapter that a factory
 * creates for given proxy settings. The adapter passes SendAsync straight through, and disposing
 * it disposes the wrapped HttpClient, so each created adapter owns its client.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker
{
    public interface IHttpClientAdapter : IDisposable
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }

    public interface IHttpClientAdapterFactory
    {
        IHttpClientAdapter Create(ProxySettings proxySettings);
    }

    public class HttpClientAdapter : IHttpClientAdapter
    {
        private readonly HttpClient _httpClient;

        public HttpClientAdapter(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return _httpClient.SendAsync(request, cancellationToken);
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
