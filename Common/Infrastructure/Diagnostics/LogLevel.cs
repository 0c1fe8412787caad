/*
 * Orders severities from VERBOSE (0) to ERROR (4); Log drops lines below its set level.
 */
namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public enum LogLevel
    {
        VERBOSE,
        DEBUG,
        INFO,
        WARNING,
        ERROR
    }
}
