/*
 * Decides when to ask the protocol for a new display topology, remembering the last window layout
 * it sent a request for.
 */
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    public class TopologyChangedHandler
    {
        private readonly IWindowManager _windowManager;
        private readonly ITopologyUpdateProtocolAdapter _topologyUpdateProtocolAdapter;
        private List<Topology> _lastTopologies;

        public TopologyChangedHandler(IWindowManager windowManager, ITopologyUpdateProtocolAdapter topologyUpdateProtocolAdapter)
        {
            _windowManager = windowManager;
            _topologyUpdateProtocolAdapter = topologyUpdateProtocolAdapter;
        }

        // Windows moved or resized: ask the server for a new layout unless nothing changed (or the caller forces it).
        public void TopologyChanged(bool force)
        {
            var topologies = _windowManager.GetPlatformWindowLocations();
            // Equal means the same count and, pair by pair in order, the same screen area and
            // primary flag; with nothing stored yet the first call counts as changed, and two
            // windows swapping places also counts as changed.
            var unchanged = _lastTopologies != null && _lastTopologies.Count == topologies.Count
                && _lastTopologies.Zip(topologies).All(p => p.First.ScreenArea == p.Second.ScreenArea && p.First.IsPrimary == p.Second.IsPrimary);
            if (unchanged && !force)
            {
                return;
            }
            // Saved before the request goes out, so the next call compares against the layout just
            // sent, forced or not.
            _lastTopologies = topologies;
            _topologyUpdateProtocolAdapter.RequestTopology();
        }
    }
}
