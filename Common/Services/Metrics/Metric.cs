/*
 * Records metrics as Info log lines: each Emit overload formats its own text, and Record appends
 * the dimensions and the static Region.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Services.Metrics
{
    public static class Metric
    {
        /// <summary>
        /// Static, so one region tags every entry; null prints as none.
        /// </summary>
        public static Region Region { get; set; }

        public static void Emit(Operation operation, MetricName name, float value = 1, params KeyValuePair<Dimension, string>[] dimensions)
        {
            // Example: Emit(Operation.Flow, X, 2) for a MetricName X records Flow/X = 2.
            Record($"{operation}/{name} = {value}", dimensions);
        }

        public static void Emit(Operation operation, MetricResult result, params KeyValuePair<Dimension, string>[] dimensions)
        {
            Record($"{operation} result {result}", dimensions);
        }

        public static void EmitDisconnectMetric(long code, string protocolVersion, Protocols protocol = Protocols.Pcoip)
        {
            // Passes null dimensions, which Record treats the same as an empty array.
            Record($"Disconnect {protocol} {protocolVersion} code {code}", null);
        }

        private static void Record(string metric, KeyValuePair<Dimension, string>[] dimensions)
        {
            // Example: dimensions HOST=a and PORT=443 append [HOST=a, PORT=443] after the metric
            // text; no dimensions append nothing.
            string dimensionText = dimensions == null || dimensions.Length == 0
                ? string.Empty
                : " [" + string.Join(", ", dimensions.Select(d => $"{d.Key}={d.Value}")) + "]";
            Log.Info("Metric {Metric}{Dimensions} (region {Region})", metric, dimensionText, Region?.Name ?? "none");
        }
    }
}
