/*
 * Runs the preparing page's presenter with its real gateway over an HTTP handler that either fails
 * at once or never answers. Every other collaborator is a recording proxy. Only the calls the page
 * receives are compared. The client's 200 ms timeout turns the stalled request into a failure, and
 * the test requires it to reach exactly the page calls of a refused connection.
 */
using System.Reflection;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Tests.Session
{
    // A workspace start request that gets no answer, through the preparing page's presenter and gateway.
    public class StalledStartTests
    {
        [Fact]
        public async Task AStartRequestThatTimesOutShowsWhatAGoneServiceShows()
        {
            // With Gone false, the handler waits forever, so only the HttpClient timeout ends the
            // request.
            var stalled = await PageAfterStart(new Service { Gone = false });

            Assert.Contains($"ShowErrorWithoutRetry {LocalizedStrings.PREPARE_WORKSPACE_FAILED}", stalled);
            // The whole list of calls is compared, so one extra or missing page call in either
            // case fails the test.
            Assert.Equal(await PageAfterStart(new Service { Gone = true }), stalled);
        }

        private static async Task<List<string>> PageAfterStart(Service service)
        {
            // The gateway and the presenter share one settings proxy.
            var settings = DispatchProxy.Create<ISettingsInteractor, Recorder>();
            var page = DispatchProxy.Create<IPrepareWorkspacePresenterOutput, Recorder>();
            var presenter = new PrepareWorkspacePresenter(DispatchProxy.Create<IPrepareWorkspaceRouter, Recorder>(),
                new PrepareWorkspaceGateway(service, settings), DispatchProxy.Create<ISessionManager, Recorder>(), settings);
            presenter.SetInput(page);
            await presenter.BeginUseCase();
            // DispatchProxy.Create returns an instance derived from Recorder, so the cast reaches
            // the calls the page received.
            return ((Recorder)(object)page).Calls;
        }

        // The service's side: gone (the connection is refused) or stalled (it never answers until the client's timeout).
        private sealed class Service : HttpMessageHandler, IHttpClientAdapterFactory
        {
            public bool Gone { get; init; }

            public IHttpClientAdapter Create(ProxySettings proxySettings) =>
                new HttpClientAdapter(new HttpClient(this, false) { Timeout = TimeSpan.FromMilliseconds(200) });

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Timeout.Infinite (-1) makes Task.Delay wait until the token is cancelled. The
                // stalled case therefore ends with the cancellation thrown here, and the throw
                // below is only reached when Gone is true.
                await Task.Delay(Gone ? 0 : Timeout.Infinite, cancellationToken);
                throw new HttpRequestException("Connection refused");
            }
        }

        // Records the calls it gets and answers with nothing (no saved registrations).
        public class Recorder : DispatchProxy
        {
            public List<string> Calls { get; } = new List<string>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Each entry is the method name and its arguments joined by commas, so the order
                // and content of calls can be compared as strings.
                Calls.Add($"{method.Name} {string.Join(",", args)}");
                // GetRegistrations gets an empty array, so the gateway sees no saved
                // registrations; every other call returns null.
                return method.Name == nameof(ISettingsInteractor.GetRegistrations) ? Array.Empty<RegistrationPersistenceDto>() : null;
            }
        }
    }
}
