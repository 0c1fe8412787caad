/*
 * Sends DCV bindings log output at Trace level to the given handler and returns a new DcvAdapter;
 * the handler is registered again on every Create call.
 */
using DCVcocoabindings;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public class DcvAdapterFactory : IDcvAdapterFactory
    {
        public IDcvAdapter Create(DcvCocoaLoggingHandler loggingHandler)
        {
            DcvCocoa.LoggingWithCallback(loggingHandler, DcvCocoaLogLevel.Trace);
            return new DcvAdapter();
        }
    }
}
