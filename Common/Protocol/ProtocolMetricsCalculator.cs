using System.Diagnostics;

namespace WorkSpacesClient.Common.Protocol
{
    // Session metrics the protocols report: the streamed area (pixels of all heads) and the frame rate since the last reading.
    public class ProtocolMetricsCalculator : IProtocolMetricsCalculator
    {
        private readonly Stopwatch _sinceLastReading = Stopwatch.StartNew();
        private long _frames;

        public List<Topology> LatestTopology { get; set; }

        public long TopologiesSize => LatestTopology?.Sum(t => (long)t.ScreenArea.Width * t.ScreenArea.Height) ?? 0;

        public void NewFrameRefresh(int displayIndex)
        {
            Interlocked.Increment(ref _frames);
        }

        public long CalculateFPS()
        {
            var seconds = _sinceLastReading.Elapsed.TotalSeconds;
            _sinceLastReading.Restart();
            var frames = Interlocked.Exchange(ref _frames, 0);
            return seconds > 0 ? (long)(frames / seconds) : 0;
        }
    }
}
