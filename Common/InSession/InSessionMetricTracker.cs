using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    public class InSessionMetricTracker : IInSessionMetricTracker
    {
        private ISessionMetricsAdapter _adapter;
        private IPerformanceCounter _performanceCounter;

        public void SetAdapter(ISessionMetricsAdapter adapter)
        {
            _adapter = adapter;
        }

        public void SetPerformaceCounter(IPerformanceCounter performanceCounter)
        {
            _performanceCounter = performanceCounter;
        }

        public void Start()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }
    }
}
