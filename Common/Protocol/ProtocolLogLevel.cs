/*
 * Four protocol log severities, ordered from DEBUG up to ERROR.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public enum ProtocolLogLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR
    }
}
