using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.InSession
{
    public class TopologyChangedHandler
    {
        private readonly IWindowManager _windowManager;
        private readonly ITopologyUpdateProtocolAdapter _topologyUpdateProtocolAdapter;

        public TopologyChangedHandler(IWindowManager windowManager, ITopologyUpdateProtocolAdapter topologyUpdateProtocolAdapter)
        {
            _windowManager = windowManager;
            _topologyUpdateProtocolAdapter = topologyUpdateProtocolAdapter;
        }

        public void TopologyChanged(bool force)
        {
            throw new NotImplementedException();
        }
    }
}
