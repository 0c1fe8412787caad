/*
 * Declares a periodic session metrics tracker: give it a metrics adapter and performance counter,
 * then start and stop sampling.
 */
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    public interface IInSessionMetricTracker
    {
        void SetAdapter(ISessionMetricsAdapter adapter);

        void SetPerformaceCounter(IPerformanceCounter performanceCounter);

        void Start();

        void Stop();
    }
}
