/*
 * Samples streaming metrics on a thread-pool timer every 30 seconds, first tick after one
 * interval. The adapter and counter are set separately and read at each tick, so either can change
 * or stay null between ticks.
 */
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    public class InSessionMetricTracker : IInSessionMetricTracker
    {
        private ISessionMetricsAdapter _adapter;
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(30);
        private IPerformanceCounter _performanceCounter;
        private Timer _timer;

        public void SetAdapter(ISessionMetricsAdapter adapter)
        {
            _adapter = adapter;
        }

        public void SetPerformaceCounter(IPerformanceCounter performanceCounter)
        {
            _performanceCounter = performanceCounter;
        }

        // While streaming, the session's round trip time, frame rate and the client's processor use are logged each interval.
        public void Start()
        {
            // Stopping first keeps a repeated Start from leaving an older timer running.
            Stop();
            _timer = new Timer(_ => Sample(), null, Interval, Interval);
        }

        public void Stop()
        {
            // Exchange takes the timer and clears the field in one step, so overlapping or
            // repeated Stop calls dispose it at most once.
            Interlocked.Exchange(ref _timer, null)?.Dispose();
        }

        private void Sample()
        {
            // Ticks with no adapter or no active stream log nothing.
            if (_adapter == null || !_adapter.IsStreaming(out _))
            {
                return;
            }
            // A missing performance counter is logged as 0% CPU.
            Log.Info("Session metrics: RTT {0} ms, {1} fps, CPU {2:0.#}%", _adapter.RoundTripTimeLatency(), _adapter.GetFPS(),
                _performanceCounter?.ProcessorTime ?? 0);
        }
    }
}
