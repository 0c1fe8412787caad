/*
 * End-to-end tests that start the test service and a client, walk registration and sign-in to a
 * PCoIP stream, then drive the session with text commands. They check the rendered screen text,
 * the client log and the PCoIP log under the client's home folder. StartPcoipSession is the shared
 * setup and returns the screen text seen up to streaming. Each test owns its service and client
 * through using, so both are disposed even when an assertion fails. The last test instead runs the
 * service from an edited copy of data.json with one host entry removed.
 */
using System.Text.Json.Nodes;
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Pcoip
{
    public class PcoipSessionTests
    {
        /// <summary>
        /// Screen text of the end page, awaited after each disconnect.
        /// </summary>
        private const string SessionEnded = "Title NSTextField \"Your session has ended\"";

        // Bob (directory d-local1, SSO) has the PCoIP workspace ws-bob1: sign-in, provisioning, then streaming.
        private static string StartPcoipSession(ClientSession client)
        {
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client, "bob");
            // Returns the screen text gathered while waiting, so callers can assert on connection
            // lines shown before streaming began.
            return client.WaitFor(Journeys.Streaming);
        }

        [Fact]
        public void BobsPcoipWorkspaceIsProvisionedStreamsAndDisconnects()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);

            var screen = StartPcoipSession(client);
            Assert.Contains("Title NSTextField \"Connecting to your WorkSpace…\"", screen);
            // Accepts any session id but pins the host, port and SNI the connection used.
            Assert.Matches(@"pcoip: session \S+ connected to 127\.0\.1\.42:4172 \(SNI ws-bob1\.pcoip\.example\.test\)", screen);
            Assert.Contains("pcoip: display layout 1280x800+0+0", screen);
            Assert.Contains("--- closed: PreSessionWindow ---", screen);

            client.Send("menu Send Ctrl+Alt+Delete");
            // Single throws if the folder holds no log file or more than one.
            var log = Directory.GetFiles(Path.Combine(client.Home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "logs", "pcoip")).Single();
            // Waits for the last expected event, the release of 0x153, before checking that the
            // earlier press of 0x38 is in the same log. SpinUntil returns false after 5 s, which
            // fails the assert.
            Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(log).Contains("key 0x153 PCOIP_CLIENT_KEY_EVENT_TYPE_UP"), 5000));
            Assert.Contains("key 0x38 PCOIP_CLIENT_KEY_EVENT_TYPE_DOWN", File.ReadAllText(log));

            client.Send("menu Disconnect");
            screen = client.WaitFor(SessionEnded);
            Assert.Contains("pcoip: session disconnected", screen);
            Assert.Contains("Message NSTextField \"You disconnected from your WorkSpace.\"", screen);
            // The menu item is disabled once no session is running.
            Assert.Contains("Disconnect (disabled)", screen);
        }

        [Fact]
        public void ReconnectOverlayIdleDisconnectAndQuitDuringASession()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            StartPcoipSession(client);

            // Simulates a dropped connection. The overlay is already on screen by the time the
            // reconnect is logged.
            client.Send("pcoip reconnect 1");
            Assert.Contains("OverlayView OverlayView", client.WaitFor("pcoip: reconnected"));
            client.WaitFor("pcoip: display layout 1280x800+0+0");
            client.Send("show");
            client.WaitFor("--- window: WorkSpaces ---");
            // Gives the overlay time to be removed, and only the text after the last "show" is
            // checked for it.
            Thread.Sleep(300);
            Assert.DoesNotContain("OverlayView", client.Screen[client.Screen.LastIndexOf("> show")..]);

            // An idle disconnect from the agent shows its own message, and ActionButton then
            // starts a fresh stream.
            client.Send("pcoip disconnect IDLE");
            client.WaitFor("You were disconnected because your WorkSpace was idle.");
            client.Send("click ActionButton");
            client.WaitFor(Journeys.Streaming);

            // Quitting during a session exits with code 0 and disconnects first, as the screen
            // after "quit" shows.
            Assert.Equal(0, client.Quit());
            Assert.Contains("pcoip: session disconnected", client.Screen[client.Screen.LastIndexOf("> quit")..]);
        }

        [Fact]
        public void FullScreenModeIsKeptForTheNextSessionUntilTheUserLeavesIt()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            StartPcoipSession(client);

            client.Send("menu Enter Full Screen");
            // Full screen changes the reported display layout to 1920x1080.
            client.WaitFor("pcoip: display layout 1920x1080+0+0");
            client.WaitFor("Leave Full Screen");
            client.Send("menu Disconnect");
            client.WaitFor(SessionEnded);

            client.Send("click ActionButton");
            // The next session starts in full screen again, with the matching layout and menu
            // item.
            var screen = client.WaitFor(Journeys.Streaming);
            Assert.Contains("pcoip: display layout 1920x1080+0+0", screen);
            Assert.Contains("Leave Full Screen", screen);

            client.Send("menu Leave Full Screen");
            screen = client.WaitFor("pcoip: display layout 1280x800+0+0");
            screen += client.WaitFor("Enter Full Screen");
            // Leaving full screen changes the layout without the transition view ever appearing.
            Assert.DoesNotContain("InSessionTransitionView", screen);
        }

        // The agent's cursor shape is mapped and set on the session view (a failure there is logged as an error on the
        // main thread); its Caps Lock, on while the Mac's is off, is pressed once to bring the agent in line.
        [Fact]
        public void TheAgentsCursorShapeIsSetAndItsCapsLockIsSynced()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            StartPcoipSession(client);

            client.Send("pcoip cursor 32x32 3,1");
            // Traced log line: a 32x32 colour cursor with an AND depth of 32 carries 32 * 32 * 4 =
            // 4096 bytes, with the hot spot 3,1 as sent.
            client.WaitForLog("Cursor shape ColorCursor 32x32, hot spot 3,1, AND depth 32, 4096 bytes");
            client.Send("pcoip lockkeys caps");
            client.WaitFor("pcoip: agent lock keys on: caps");
            var log = Directory.GetFiles(Path.Combine(client.Home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "logs", "pcoip")).Single();
            // Caps Lock on at the agent and off on the Mac yields one press and one release of
            // 0x3A. The test waits for the release, which follows the press, before checking for
            // the press.
            Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(log).Contains("key 0x3A PCOIP_CLIENT_KEY_EVENT_TYPE_UP"), 5000));
            Assert.Contains("key 0x3A PCOIP_CLIENT_KEY_EVENT_TYPE_DOWN", File.ReadAllText(log));
            // Only log text after the cursor line is checked, so errors logged earlier in the run
            // don't count.
            Assert.DoesNotContain("[ERROR]", client.Log[client.Log.IndexOf("Cursor shape ColorCursor")..]);
        }

        [Fact]
        public void ProvisioningRefusedByTheBrokerShowsTheErrorWithWaysBack()
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var hosts = data["pcoipHosts"].AsArray();
            // Removing this workspace's PCoIP host entry makes provisioning fail with 404
            // WORKSPACE_NOT_FOUND, as the last assertion reads.
            hosts.Remove(hosts.First(h => (string)h["workspaceId"] == "ws-bob1"));
            // Written to a new temporary folder, which leaves the data.json in the test output
            // unchanged.
            var file = Path.Combine(Directory.CreateTempSubdirectory("workspaces-data-").FullName, "data.json");
            File.WriteAllText(file, data.ToJsonString());
            using var service = new ServiceRun(file);
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client, "bob");

            var screen = client.WaitFor("Message NSTextField \"We couldn't connect to your WorkSpace. Try again later.\"");
            Assert.Contains("BackToLoginLink NSButton \"", screen);
            Assert.Contains("ActionLink NSButton \"Change registration code\"", screen);
            // No session line may appear anywhere on the screen, which shows PCoIP was never
            // started.
            Assert.DoesNotContain("pcoip: session", client.Screen);
            Assert.Contains("PCoIP session provisioning for ws-bob1 failed: 404 WORKSPACE_NOT_FOUND", client.Log);
        }
    }
}
