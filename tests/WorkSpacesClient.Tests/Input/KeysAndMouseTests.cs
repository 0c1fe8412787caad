using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Input
{
    public class KeysAndMouseTests
    {
        // In bob's PCoIP session (a 1280x800 window) A with Shift reaches the agent as Windows scan codes; the mouse at (100,100)
        // as that point of the agent's 0–65535 desktop (counted from the top) with the buttons held, a wheel turned down as one
        // step; Control-click is a right click.
        [Fact]
        public void KeysAndClicksInAPcoipSessionReachTheAgent()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Journeys.SignIn(client, "bob");
            client.WaitFor(Journeys.Streaming);

            // Sent without waiting between commands; the order is kept by the single input stream.
            foreach (var command in new[] { "key 0 shift", "mouse move 100 100", "mouse down 100 100 left", "mouse up 100 100 left", "mouse scroll -3", "mouse down 100 100 left ctrl" })
            {
                client.Send(command);
            }
            // The client keeps one PCoIP log under its own home folder.
            var log = Directory.GetFiles(Path.Combine(client.Home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "logs", "pcoip")).Single();
            string[] sent = null;
            SpinWait.SpinUntil(() => (sent = File.ReadAllLines(log).Select(l => l[(l.IndexOf("stand-in: ") + 10)..].Replace("PCOIP_CLIENT_KEY_EVENT_TYPE_", ""))
                .Where(l => l.StartsWith("key ") || l.StartsWith("mouse ")).ToArray()).Length >= 11, 10000);

            const string at = "mouse 5123,57414 wheel 0 buttons ";
            // Shift wraps A; buttons 1 is the left button and 4 the right one Control-click
            // becomes; three wheel clicks down arrive as one step; every event is at the same
            // point.
            Assert.Equal(new[] { "key 0x2A DOWN", "key 0x1E DOWN", "key 0x1E UP", "key 0x2A UP", at + 0, at + 1, at + 0, "mouse 5123,57414 wheel 1 buttons 0", "key 0x1D DOWN", at + 4, "key 0x1D UP" }, sent);
        }
    }
}
