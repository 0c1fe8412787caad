/*
 * With WSLOCAL+WEB456 the client presents a web login page, printed as its path, message and form
 * fields, and the test fills it in through the console. A wrong password brings the page back with
 * an error. The right one leads to workspace preparation and a PCoIP session, without the "Signed
 * in" message.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Authentication
{
    public class WebLoginPageTests
    {
        [Fact]
        public void SignsInOnTheWebLoginPageAndPreparesTheWorkspace()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+WEB456");
            client.WaitFor("/auth/web/login?registrationCode=WSLOCAL%2BWEB456\\nSign in\\nfields: username, password\" enabled");

            client.Send("web username=alice password=wrong");
            client.WaitFor("/auth/web/login\\nIncorrect user name or password. Sign in\\nfields: username, password\" enabled");
            client.Send("web username=alice password=Passw0rd!");
            client.WaitForLog(Journeys.PrepareWorkspaceReached);

            Assert.Contains("(SNI ws-alice2.", client.WaitFor("pcoip: session"));
            Assert.DoesNotContain("Signed in. You can return to WorkSpaces.", client.Screen);
        }
    }
}
