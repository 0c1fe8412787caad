using System.Net;
using System.Net.Sockets;
using WorkSpacesClient.Tests.Driver;
using WorkSpacesService;

namespace WorkSpacesClient.Tests.Settings
{
    // The health check of the region: its service and the TCP and UDP rows, probed on the streaming port the web services
    // stand-in serves.
    public class HealthCheckTests
    {
        private const string StreamingPortSetting = "WORKSPACES_STREAMING_PORT";

        [Fact]
        public async Task RowsSucceedWithTheServiceUpAndTheStreamingPortRowsFailWithItDown()
        {
            // Port 0 lets the system pick a free port. Stopping the listener releases it so the
            // service can take it as its streaming port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
            free.Stop();
            await using var service = ServiceHost.Build(new[] { "--urls", "http://127.0.0.1:0", $"--{StreamingPortSetting}", port });
            await service.StartAsync();
            var url = service.Urls.First();

            var screen = HealthCheck(url, port);
            Assert.Contains("TcpCheck NSTextField \"TCP port 4172 is reachable.\"", screen);
            Assert.Contains("UdpCheck NSTextField \"UDP port 4172 is reachable.\"", screen);
            Assert.Contains("WorkSpacesCheck NSTextField \"WorkSpaces service in local is reachable.\"", screen);
            Assert.Contains("InternetCheck NSTextField \"Internet connection is working.\"", screen);
            Assert.Matches("RoundTripTimeCheck NSTextField \"Round-trip time is (good|high) \\(\\d+ ms\\)", screen);
            // Once the service stops, nothing answers on the probed port, so only the TCP and UDP
            // rows are expected to change.
            await service.StopAsync();
            screen = HealthCheck(url, port);
            Assert.Contains("TcpCheck NSTextField \"TCP port 4172 is not reachable.\"", screen);
            Assert.Contains("UdpCheck NSTextField \"UDP port 4172 is not reachable.\"", screen);
        }

        // Starts a client that probes the port (the setting is read when its process starts), opens the health check
        // and returns the screen once the UDP row is done.
        private static string HealthCheck(string url, string port)
        {
            // The client reads the setting only when its process starts. It is cleared straight
            // after the session starts so later clients in this test process do not inherit it.
            Environment.SetEnvironmentVariable(StreamingPortSetting, port);
            using var client = new ClientSession(url);
            Environment.SetEnvironmentVariable(StreamingPortSetting, null);
            client.WaitFor("RegisterButton NSButton");
            client.Send("menu Network Health Check");
            // This prefix matches both "is reachable" and "is not reachable", so the wait ends on
            // either outcome.
            return client.WaitFor("UdpCheck NSTextField \"UDP port 4172 is ");
        }
    }
}
