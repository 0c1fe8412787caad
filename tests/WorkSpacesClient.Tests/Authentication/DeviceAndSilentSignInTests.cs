using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Authentication
{
    public class DeviceAndSilentSignInTests
    {
        [Fact]
        public void WithoutATrustedDeviceCertificateTheSignInStopsOnTheErrorPage()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+DEV789");

            var screen = client.WaitFor("no trusted device certificate was found");

            Assert.Contains("StatusTitle NSTextField \"Verifying your device…\"", screen);
            Assert.DoesNotContain("SsoLaunchButton", screen);
        }

        [Fact]
        public void ReconnectingAfterTheSessionEndedSignsInAgainWithoutTheBrowser()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);
            client.Send("dcv disconnect IdleTimeout");
            client.WaitFor("ActionButton NSButton \"Reconnect\" enabled");

            client.Send("click ActionButton");
            var screen = client.WaitFor(Journeys.Streaming);

            Assert.Contains("StatusTitle NSTextField \"Signing you in…\"", screen);
            // No "[open]" line means the client opened no browser page for this sign-in.
            Assert.DoesNotContain("[open]", screen);
        }
    }
}
