namespace WorkSpacesClient.Common.Protocol
{
    public class ProtocolMetricsCalculator : IProtocolMetricsCalculator
    {
        public List<Topology> LatestTopology { get; set; }

        public long TopologiesSize => throw new NotImplementedException();

        public void NewFrameRefresh(int displayIndex)
        {
            throw new NotImplementedException();
        }

        public long CalculateFPS()
        {
            throw new NotImplementedException();
        }
    }
}
