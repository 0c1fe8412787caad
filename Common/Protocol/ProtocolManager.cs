/*
 * Holds the current protocol adapter, which each SetProtocol call replaces, and exposes it, its
 * plugin and its settings view; all three read null until an adapter is set.
 */
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.Protocol
{
    public class ProtocolManager
    {
        private IProtocolAdapter _protocolAdapter;

        public IAVPlugin AVPlugin => _protocolAdapter?.AVPlugin;

        /// <summary>
        /// Null when the current adapter doesn't implement IProtocolSettingsAdapter, because as
        /// yields null instead of throwing.
        /// </summary>
        public IProtocolSettingsAdapter SettingsAdapter => _protocolAdapter as IProtocolSettingsAdapter;

        public void SetProtocol(IProtocolAdapter protocolAdapter)
        {
            _protocolAdapter = protocolAdapter;
        }

        public IProtocolAdapter GetProtocolAdapter()
        {
            return _protocolAdapter;
        }
    }
}
