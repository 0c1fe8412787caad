/*
 * Contract for frame-rate and topology-size metrics, implemented by ProtocolMetricsCalculator.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public interface IProtocolMetricsCalculator
    {
        List<Topology> LatestTopology { set; }

        long TopologiesSize { get; }

        void NewFrameRefresh(int displayIndex);

        long CalculateFPS();
    }
}
