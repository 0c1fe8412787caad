using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using WorkSpacesService;

namespace WorkSpacesClient.Tests.Driver
{
    // The WorkSpaces web services stand-in, started on a free loopback port with a fresh state.
    public sealed class ServiceRun : IDisposable
    {
        private readonly WebApplication _app;

        public ServiceRun(string dataFile = null)
        {
            _app = ServiceHost.Build(new[] { "--urls", "http://127.0.0.1:0" }, dataFile);
            _app.StartAsync().Wait();
            // Read after StartAsync, when the address feature lists the port actually bound rather
            // than 0.
            Url = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        public string Url { get; }

        public void Dispose()
        {
            _app.StopAsync().Wait();
            ((IDisposable)_app).Dispose();
        }
    }
}
