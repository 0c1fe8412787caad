// Stand-in for the native DCV SDK (DCVcocoa): its static entry points, endpoint probing and logging.
using Foundation;

namespace DCVcocoabindings
{
    public static class DcvCocoa
    {
        static DcvCocoaLoggingHandler _logger;
        static DcvCocoaLogLevel _level;

        public static void LoggingWithCallback(DcvCocoaLoggingHandler handler, DcvCocoaLogLevel level)
        {
            _logger = handler;
            _level = level;
            Log(DcvCocoaLogLevel.Information, "DCV stand-in: sessions are simulated, nothing is streamed");
        }

        // An endpoint "host:port" is reachable when it names a host and a port; nothing goes on the network.
        public static void Probe(DcvCocoaProbeEndpoint[] endpoints, int timeoutMs, DcvCocoaProbeCompletionHandler handler)
        {
            Task.Run(() => handler(endpoints.Where(e =>
            {
                var colon = e.TargetHost.LastIndexOf(':');
                return colon > 0 && ushort.TryParse(e.TargetHost[(colon + 1)..], out var port) && port > 0;
            }).ToArray()));
        }

        internal static void Log(DcvCocoaLogLevel level, string message)
        {
            if (level >= _level)
            {
                _logger?.Invoke("DCV", NSDate.Now, level, message);
            }
        }
    }
}
