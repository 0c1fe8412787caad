/*
 * Keys for the name=value dimensions that Metric appends to each entry.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum Dimension
    {
        ClientConnectionType,
        ErrorCode,
        GATEWAYTYPE,
        HOST,
        IPVERSION,
        PORT,
        Reason,
        TRANSPORTTYPE,
        UX_METRIC_2
    }
}
