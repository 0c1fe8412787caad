/*
 * Carries everything ISessionFactory.ConstructDcvSession needs to open a DCV session: session id,
 * resource kind, authentication blob, gateway token, transport choice, TCP and QUIC gateway hosts,
 * extended endpoints and proxy settings. All members are plain settable properties, and nothing
 * here validates them.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.Entity
{
    public class PreparedDcvResource
    {
        public string SessionId { get; set; }

        public DcvResourceType ResourceType { get; set; }

        public string AuthBlob { get; set; }

        public string GatewayToken { get; set; }

        public DcvTransportType DCVTransportType { get; set; }

        public string DcvTcpGatewayHost { get; set; }

        public string DCVTcpGatewayPath { get; set; }

        /// <summary>
        /// Null means no TCP port was given; the ushort type limits a given port to 0 through
        /// 65535.
        /// </summary>
        public ushort? TcpPort { get; set; }

        public string DcvQuicGatewayHost { get; set; }

        public ushort? QuicPort { get; set; }

        public List<ExtendedDCVEndpoint> ExtendedDCVEndpoints { get; set; }

        public ProxySettings ProxySettings { get; set; }
    }
}
