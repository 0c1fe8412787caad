/*
 * Contract for requesting screen topology and getting back a protocol-adjusted list of screen
 * topologies.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface ITopologyUpdateProtocolAdapter
    {
        void RequestTopology();

        List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies);

        bool UsesUniformScaling();
    }
}
