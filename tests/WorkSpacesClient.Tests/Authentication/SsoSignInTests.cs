using System.Net;
using System.Text.RegularExpressions;
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Authentication
{
    public class SsoSignInTests
    {
        [Fact]
        public void SignsInOnTheIdentityProvidersPageAndPreparesTheWorkspace()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");

            Journeys.SignIn(client);

            Assert.Contains("Username NSTextField \"alice\"", client.WaitFor(Journeys.SignedInTitle));
        }

        [Fact]
        public void TheIdentityProviderRefusesAWrongPassword()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");

            var (status, answer) = Journeys.SignInInBrowser(client, "alice", "wrong");

            Assert.Equal(HttpStatusCode.Unauthorized, status);
            Assert.Null(answer);
        }

        [Fact]
        public void ARefusedAnswerShowsTheErrorPageWhoseLinkLeadsBackToSignIn()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            client.WaitFor(Journeys.SsoPageReady);
            client.Send("click SsoLaunchButton");
            // The state is copied from the URL the client opened, so the answer below matches this
            // run's sign-in in everything but its made-up code.
            var state = Regex.Match(client.WaitFor("[open] "), @"state=(\w+)").Groups[1].Value;

            client.Send($"open workspaces://alice@WSLOCAL%2BABC123?code=0123456789abcdef&state={state}");
            var errorPage = client.WaitFor("We couldn't sign you in.");
            client.Send("click BackToLoginLink");

            Assert.Contains("Title NSTextField \"Unable to sign in\"", errorPage);
            Assert.Contains("ActionLink NSButton \"Change registration code\"", errorPage);
            client.WaitFor(Journeys.SsoPageReady);
        }

        [Fact]
        public void AnAnswerToASignInThatThisRunDidNotStartIsRefused()
        {
            using var service = new ServiceRun();
            string answer;
            // The first session is disposed, its process killed and its home folder deleted,
            // before the second starts, so the later client gets an answer to a sign-in it never
            // began.
            using (var earlier = new ClientSession(service.Url))
            {
                Journeys.Register(earlier, "WSLOCAL+ABC123");
                answer = Journeys.SignInInBrowser(earlier, "alice", "Passw0rd!").Location;
            }
            using var client = new ClientSession(service.Url);
            client.WaitFor("RegisterButton NSButton");

            client.Send($"open {answer}");

            client.WaitFor("We couldn't sign you in.");
            // Log is the run's whole stderr, not only the part since the last command, so this
            // shows preparation was never reached.
            Assert.DoesNotContain(Journeys.PrepareWorkspaceReached, client.Log);
        }
    }
}
