/*
 * Supports a session through the Cocoa client bindings. CreateCustomChannelHandle builds a custom
 * channel whose messages are decoded as UTF-8 and passed to the handle's TokenReceived.
 * ReconnectionTokenProvider hooks that callback so that each message replaces its
 * AuthenticationToken. GatewayTokenRefresher only keeps the gateway token it was given.
 */
using System.Net;
using System.Runtime.InteropServices;
using DCVcocoabindings;

namespace WAdapter
{
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }

    public class CustomChannelHandle
    {
        public DcvCocoaCustomChannel customChannel;
        /// <summary>
        /// This stays null until a ReconnectionTokenProvider attaches to the handle, and becomes
        /// null again after that provider is disposed; messages that arrive while it is null are
        /// dropped.
        /// </summary>
        internal Action<string> TokenReceived;
    }

    // Keeps the newest reconnection token the agent sends over its custom channel.
    public sealed class ReconnectionTokenProvider : IDisposable
    {
        private readonly CustomChannelHandle _handle;
        private readonly Action<LogLevel, string> _log;

        public string AuthenticationToken { get; private set; }

        public ReconnectionTokenProvider(string reconnectionToken, DcvCocoaClient client, CustomChannelHandle handle, Action<LogLevel, string> log)
        {
            // The provider starts with the token the session was issued, and each later message
            // replaces it.
            AuthenticationToken = reconnectionToken;
            _handle = handle;
            _log = log;
            _handle.TokenReceived = OnTokenReceived;
        }

        public static CustomChannelHandle CreateCustomChannelHandle()
        {
            var handle = new CustomChannelHandle();
            // Length gives the byte count, so a message needs no terminating zero; the lambda
            // reads TokenReceived at call time, so a later reassignment takes effect.
            handle.customChannel = new DcvCocoaCustomChannel
            {
                Namespace = "wadapter",
                Name = "ReconnectionTokenChannel",
                MessageHandler = message => handle.TokenReceived?.Invoke(Marshal.PtrToStringUTF8(message.Bytes, (int)message.Length))
            };
            return handle;
        }

        private void OnTokenReceived(string token)
        {
            AuthenticationToken = token;
            _log(LogLevel.Debug, "Reconnection token updated");
        }

        public void Dispose()
        {
            _handle.TokenReceived = null;
        }
    }

    // Holds the gateway token issued with the session; it is not renewed while the session runs.
    public sealed class GatewayTokenRefresher : IDisposable
    {
        public event EventHandler<string> NewTokenAvailable;

        public string GatewayToken { get; }

        public GatewayTokenRefresher(string host, uint port, IWebProxy proxy, string sessionId, string gwToken, Action<LogLevel, string> log)
        {
            GatewayToken = gwToken;
            log(LogLevel.Information, $"Gateway token of session {sessionId} at {host}:{port} kept as issued");
        }

        public void Dispose()
        {
            // Removes every subscriber from NewTokenAvailable.
            NewTokenAvailable = null;
        }
    }
}
