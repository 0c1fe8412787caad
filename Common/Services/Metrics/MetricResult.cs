/*
 * Outcomes that Metric.Emit writes by member name after the operation.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum MetricResult
    {
        Success,
        SUCCESS,
        Failure,
        Error,
        Fault
    }
}
