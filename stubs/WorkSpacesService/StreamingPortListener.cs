// Stand-in for the streaming gateway's port that the client's health check probes: TCP connections are accepted and
// UDP datagrams echoed on 127.0.0.1, on the port the setting WORKSPACES_STREAMING_PORT names (4172 by default).
using System.Net;
using System.Net.Sockets;

namespace WorkSpacesService
{
    public static class StreamingPortListener
    {
        public static void ListenOnStreamingPort(this WebApplication app)
        {
            int port = app.Configuration.GetValue("WORKSPACES_STREAMING_PORT", 4172);
            app.Lifetime.ApplicationStarted.Register(() =>
            {
                var tcp = new TcpListener(IPAddress.Loopback, port);
                var udp = new UdpClient(AddressFamily.InterNetwork);
                app.Lifetime.ApplicationStopping.Register(() =>
                {
                    tcp.Stop();
                    udp.Dispose();
                });
                try
                {
                    tcp.Start();
                    udp.Client.Bind(new IPEndPoint(IPAddress.Loopback, port));
                }
                catch (SocketException e)
                {
                    Console.Error.WriteLine($"Streaming port {port} not served: {e.Message}");
                    return;
                }
                _ = ServeAsync(async () => (await tcp.AcceptTcpClientAsync()).Dispose());
                _ = ServeAsync(async () =>
                {
                    UdpReceiveResult probe = await udp.ReceiveAsync();
                    await udp.SendAsync(probe.Buffer, probe.RemoteEndPoint);
                });
            });
        }

        private static async Task ServeAsync(Func<Task> step)
        {
            try
            {
                while (true)
                {
                    await step();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }
    }
}
