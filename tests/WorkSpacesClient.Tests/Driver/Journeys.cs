using System.Net;
using System.Text.RegularExpressions;

namespace WorkSpacesClient.Tests.Driver
{
    // User journeys shared by the tests: each one plays the console the way a user would.
    public static class Journeys
    {
        public const string BeginPreSessionReached = "Navigating to Use Case WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase.BeginPreSessionPresenter";

        // Types the code on the registration page and submits it; returns once the pre-session page took over.
        public static void Register(ClientSession client, string code)
        {
            // "show" makes the client print its window, which holds the register button.
            client.Send("show");
            client.WaitFor("RegisterButton NSButton");
            client.Send($"set RegistrationInput {code}");
            client.Send("click RegisterButton");
            // The pre-session page can pass before it is printed, so the log is watched.
            client.WaitForLog(BeginPreSessionReached);
        }

        public const string SsoPageReady = "SsoLaunchButton NSButton \"Continue to sign in\" enabled";
        public const string SignedInTitle = "Preparing your WorkSpace";
        public const string PrepareWorkspaceReached = "Navigating to Use Case WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase.PrepareWorkspacePresenter";

        // On the SSO page: continues to the identity provider's page, signs in there as the browser would and hands the
        // page's workspaces:// answer to the client; returns once the workspace is being prepared (a page that a PCoIP
        // session may pass before it is printed, so the log tells).
        public static void SignIn(ClientSession client, string user = "alice", string password = "Passw0rd!")
        {
            var (status, answer) = SignInInBrowser(client, user, password);
            Assert.Equal(HttpStatusCode.Redirect, status);
            client.Send($"open {answer}");
            client.WaitForLog(PrepareWorkspaceReached);
        }

        // Clicks "Continue to sign in", reads the page the client opened in the browser and submits its form;
        // returns the answer's status and where it sends the browser.
        public static (HttpStatusCode Status, string Location) SignInInBrowser(ClientSession client, string user, string password)
        {
            client.WaitFor(SsoPageReady);
            client.Send("click SsoLaunchButton");
            // The URL is the first non-blank run after "[open] "; a URL printed with spaces would
            // be cut.
            var url = new Uri(Regex.Match(client.WaitFor("[open] "), @"\[open\] (\S+)").Groups[1].Value);
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var page = browser.GetStringAsync(url).Result;
            // The markup must match exactly: a POST form whose first input is the hidden field,
            // whose name and value are sent back with the credentials.
            var form = Regex.Match(page, "<form method=\"post\" action=\"([^\"]+)\"><input type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]+)\"");
            using var response = browser.PostAsync(new Uri(url, form.Groups[1].Value), new FormUrlEncodedContent(new Dictionary<string, string>
            {
                [form.Groups[2].Value] = form.Groups[3].Value,
                ["username"] = user,
                ["password"] = password,
            })).Result;
            // The Location header is read unparsed; null when there is none, as on a 401.
            return (response.StatusCode, response.Headers.NonValidated.TryGetValues("Location", out var location) ? location.ToString() : null);
        }

        public const string Streaming = "Send Ctrl+Alt+Delete | Disconnect | -";

        // Registers with the SSO code, signs alice in and waits until ws-alice1 streams over DCV (the menu's in-session
        // items enabled, the pre-session window closed, the server's display layout mapped to the window); returns the
        // screen since the sign-in.
        public static string StartSession(ClientSession client, string code = "WSLOCAL+ABC123")
        {
            Register(client, code);
            SignIn(client);
            var screen = client.WaitFor(Streaming);
            // Fails the test if the layout change is not logged within 10 s.
            Assert.True(SpinWait.SpinUntil(() => client.Log.Contains("DCV ConnectionLayout changed"), 10000));
            return screen;
        }
    }
}
