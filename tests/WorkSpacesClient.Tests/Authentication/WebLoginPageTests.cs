using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Authentication
{
    public class WebLoginPageTests
    {
        // The web view stand-in loads no page and runs no script: what a user can reach is the page opened on the
        // directory's login address; signing in on it needs typing into the page, which the console does not offer.
        [Fact]
        public void ADirectoryWithWebLoginOpensItsLoginPageInTheWebView()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+WEB456");

            var screen = client.WaitFor("/auth/web/login?registrationCode=WSLOCAL%2BWEB456\" enabled");

            Assert.Contains("WebView WKWebView", screen);
            Assert.DoesNotContain("RememberMeButton", screen.Substring(screen.LastIndexOf("--- window:")));
        }
    }
}
