/*
 * Rewrites the shared data so the workspace's service offers QUIC only, ticks the TCP-only box in
 * proxy settings before signing in, and then requires both the DCV connection line and the client
 * log to report TCP.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Session
{
    // "Stream over TCP only" in the proxy settings, for a workspace whose service offers QUIC.
    public class TcpOnlyTransportTests
    {
        [Fact]
        public void StreamOverTcpOnlyConnectsTheDcvSessionOverTcp()
        {
            var data = Path.Combine(Directory.CreateTempSubdirectory("workspaces-data-").FullName, "data.json");
            // Replaces every quoted TCP_ONLY token; if the data held none, the copy would be
            // unchanged and the test would no longer exercise a QUIC-only service.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("\"TCP_ONLY\"", "\"QUIC_ONLY\""));
            using var service = new ServiceRun(data);
            using var client = new ClientSession(service.Url);
            client.WaitFor("RegisterButton NSButton");
            client.Send("menu Proxy Settings");
            client.WaitFor("--- window: Proxy Settings ---");
            client.Send("set UseTCPOnlyForWSPCheckBox 1");
            // Save is clicked only after it shows enabled, which confirms the checkbox change was
            // taken.
            client.WaitFor("SaveButton NSButton \"Save\" enabled");
            client.Send("click SaveButton");
            client.WaitFor("--- closed: Proxy Settings ---");

            Assert.Matches(@"dcv: session \S+ connected on 127\.0\.0\.1:8443 \(Tcp\)", Journeys.StartSession(client));
            Assert.Contains("Connecting WorkSpace using Tcp transport type", client.Log);
        }
    }
}
