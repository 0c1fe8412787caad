/*
 * Drives the client end to end through a session. Each test starts a local service run and opens a
 * client session on its URL. Most tests reach streaming with the shared journey helpers, then send
 * text commands (menu picks, clicks, simulated dcv events) and wait on the rendered screen text.
 * The three tests about a stopped or missing workspace instead register and sign in against a
 * service started from a rewritten copy of the shared data, which DataWithWorkspace makes. Screen
 * strings are matched literally, so control names, quotes and the ellipsis must stay exactly as
 * the client prints them.
 */
using System.Text;
using System.Text.Json.Nodes;
using Photon.DataChannel.Messages;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport.Client;
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Session
{
    public class SessionTests
    {
        /// <summary>
        /// The ended-session title. It must appear after a user disconnect and must be absent after
        /// a network drop or a rebuild, so changing it affects all three checks.
        /// </summary>
        private const string SessionEnded = "Title NSTextField \"Your session has ended\"";

        [Fact]
        public void SignedInUserStreamsTheDcvWorkspaceSendsCtrlAltDelAndDisconnects()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);

            var screen = Journeys.StartSession(client);
            // \S+ accepts any session id without spaces, while the address and port must match
            // exactly.
            Assert.Matches(@"dcv: session \S+ connected on 127\.0\.0\.1:8443", screen);
            // The pre-session window must already have closed once streaming began.
            Assert.Contains("--- closed: PreSessionWindow ---", screen);

            client.Send("menu Send Ctrl+Alt+Delete");
            // WaitFor blocks until the text is on screen, so this confirms the simulated server
            // received the key combination.
            client.WaitFor("dcv: Ctrl+Alt+Del received");

            client.Send("menu Disconnect");
            // WaitFor returns the screen that shows the ended title, so the next three checks read
            // that same state.
            screen = client.WaitFor(SessionEnded);
            Assert.Contains("dcv: session disconnected: UserDisconnected", screen);
            Assert.Contains("Message NSTextField \"You disconnected from your WorkSpace.\"", screen);
            // Once the session has ended, the Disconnect menu item must be shown disabled.
            Assert.Contains("Disconnect (disabled)", screen);
        }

        [Fact]
        public void IdleWarningCountsDownAndTheIdleDisconnectOffersReconnect()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("dcv idle 30");
            // A 30-second warning is sent, but the awaited text says 29, so the countdown must
            // have ticked at least once.
            client.WaitFor("idleDisconnectTimeoutTextField NSTextField \"Disconnecting in 29 seconds.\"");
            // An idle value of zero must close the idle warning window.
            client.Send("dcv idle 0");
            client.WaitFor("--- closed: Idle Session ---");

            client.Send("dcv disconnect IdleTimeout");
            client.WaitFor("You were disconnected because your WorkSpace was idle.");
            // On the idle-disconnect page, the action button is the reconnect offer, and it must
            // lead back to a connected, streaming session.
            client.Send("click ActionButton");
            Assert.Matches(@"dcv: session \S+ connected", client.WaitFor(Journeys.Streaming));
        }

        [Fact]
        public void SecurityKeyRequestsAskTheUserAndPassTheAnswerToTheServer()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("dcv webauthn touch Verification example.test");
            // The security-key window names the site from the request.
            client.WaitFor("--- window: Touch your security key to sign in to example.test ---");
            // The arguments are passed to the simulated server as they stand.
            client.Send("dcv webauthn pin false 8");
            client.WaitFor("Accessory1 NSSecureTextField");
            client.Send("set Accessory1 123456");
            client.Send("click Next");
            // The server side reports only the length of the PIN typed at 65, which is six digits.
            client.WaitFor("dcv: webauthn: PIN of 6 digits");
        }

        [Fact]
        public void ProfileLoadingMessageOnTheDataChannelShowsInTheSessionWindow()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            // Builds a Thrift server message of the profile-load type and serialises it with the
            // Thrift JSON protocol into a memory buffer. Its UTF-8 text is then sent over the
            // named data channel.
            var message = new ServerMessage(ServerMessageType.NotifyUserProfileLoadStatus)
            {
                NotifyUserProfileLoadStatusMessage = new NotifyUserProfileLoadStatusMessage(UserProfileLoadStatus.IN_PROGRESS)
            };
            var transport = new TMemoryBufferTransport(new TConfiguration());
            // Wait() blocks on the async write because the test method is synchronous.
            message.WriteAsync(new TJsonProtocol(transport), CancellationToken.None).Wait();
            client.Send("dcv channel photon/PhotonMessageChannel " + Encoding.UTF8.GetString(transport.GetBuffer()));
            // Repeats "show" and rereads the window until the loading text appears or 10000 ms
            // pass, because the message may not be reflected in the first window dump.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                client.Send("show");
                return client.WaitFor("--- window: WorkSpaces ---").Contains("Text NSTextField \"Loading your user profile…\"");
            }, 10000));
        }

        [Fact]
        public void ANetworkDropReconnectsBehindTheOverlayWithoutEndingTheSession()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("dcv disconnect NetworkIssue");
            // The awaited text is a new connection, so a network drop must reconnect on its own.
            // The overlay must be up and the ended title absent.
            var screen = client.WaitFor("connected on 127.0.0.1:8443");
            Assert.Contains("OverlayView OverlayView", screen);
            Assert.DoesNotContain(SessionEnded, screen);
        }

        // The server keeps streaming two heads to the one session window: after the retries the session ends on that
        // mismatch, and nothing is mapped to the windows it closed.
        [Fact]
        public void AServerLayoutThatKeepsMismatchingTheWindowsEndsTheSession()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            for (var i = 0; i < 6; i++)
            {
                // Two 1280x800 heads, the second placed at x offset 1280 to the right of the
                // first; the same layout is sent six times.
                client.Send("dcv layout 1280x800 1280x800+1280+0");
            }
            var screen = client.WaitFor("Your displays could not be matched with your WorkSpace's display layout.");
            // The mismatch must end the session through its message, with no exception text on
            // screen.
            Assert.DoesNotContain("Exception", screen);
        }

        [Fact]
        public void RebuildEndsTheSessionFollowsTheWorkspaceAndReconnects()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu Rebuild WorkSpace");
            // The rebuild confirmation must be on screen before its button is clicked.
            client.WaitFor("RebuildButton NSButton");
            client.Send("click RebuildButton");
            var screen = client.WaitFor("Title NSTextField \"Your WorkSpace is being rebuilt.\"");
            Assert.Contains("Title NSTextField \"Rebuilding your WorkSpace\"", screen);
            Assert.DoesNotContain(SessionEnded, screen);

            // The action button on the rebuild page must lead back to streaming.
            client.Send("click ActionButton");
            client.WaitFor(Journeys.Streaming);
        }

        [Fact]
        public void QuitDuringASessionDisconnectsItFirst()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            // Quit must return 0, and the last screen must show a user disconnect, so the session
            // was ended before the process exited.
            Assert.Equal(0, client.Quit());
            Assert.Contains("dcv: session disconnected: UserDisconnected", client.Screen);
        }

        [Fact]
        public void StoppedWorkspaceStartsWithTheProgressBarThenStreams()
        {
            // Workspace stopped with a three-second start, short enough to pass through the
            // progress bar on to streaming within one wait.
            using var service = new ServiceRun(DataWithWorkspace("STOPPED", 3));
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client);

            var screen = client.WaitFor(Journeys.Streaming);
            Assert.Contains("ProgressBarUsername NSTextField \"User name: alice\"", screen);
        }

        [Fact]
        public void CancellingWhileTheWorkspaceStartsEndsTheAttempt()
        {
            // A 60-second start keeps the progress page up long enough to click the action button,
            // which cancels the start here.
            using var service = new ServiceRun(DataWithWorkspace("STOPPED", 60));
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client);
            client.WaitFor("ProgressBarUsername");

            client.Send("click ActionButton");
            client.WaitFor("Connecting to your WorkSpace was cancelled.");
        }

        [Fact]
        public void UserWithoutAWorkspaceIsToldSo()
        {
            // A null state removes alice's workspace from the data.
            using var service = new ServiceRun(DataWithWorkspace(null, 0));
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client);

            var screen = client.WaitFor("No WorkSpace is assigned to you.");
            Assert.Contains("BackToLoginLink NSButton \"Back to sign-in page\"", screen);
        }

        // The shared data with alice's DCV workspace in the given state (null: without it).
        private static string DataWithWorkspace(string state, int startSeconds)
        {
            // Reads the data.json copied to the output folder. First throws if ws-alice1 is
            // missing from its workspaces array.
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var workspaces = data["workspaces"].AsArray();
            var workspace = workspaces.First(w => (string)w["workspaceId"] == "ws-alice1");
            if (state == null)
            {
                workspaces.Remove(workspace);
            }
            else
            {
                workspace["state"] = state;
                workspace["startSeconds"] = startSeconds;
            }
            // Each call writes to a new temp subdirectory, so tests that change the data never
            // share a file.
            var file = Path.Combine(Directory.CreateTempSubdirectory("workspaces-data-").FullName, "data.json");
            File.WriteAllText(file, data.ToJsonString());
            return file;
        }
    }
}
