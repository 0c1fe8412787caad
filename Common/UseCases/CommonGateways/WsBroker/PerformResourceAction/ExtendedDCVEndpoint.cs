/*
 * Holds endpoint data under lower-case property names, plus the RunningMode values. ToString
 * renders an endpoint as host:port followed by transport, gateway type and IP version, leaving out
 * gatewayAuthToken and the routing path.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction
{
    public class ExtendedDCVEndpoint
    {
        public string hostname { get; set; }

        public ushort port { get; set; }

        public string tcpPort { get; set; }

        public string transport { get; set; }

        public string gatewayType { get; set; }

        public string ipVersion { get; set; }

        public string gatewayAuthToken { get; set; }

        public AdditionalEndpointAttributes additionalEndpointAttributes { get; set; }

        public override string ToString() => $"{hostname}:{port} ({transport}, {gatewayType}, {ipVersion})";
    }

    public class AdditionalEndpointAttributes
    {
        public string routingPath { get; set; }
    }

    public enum RunningMode
    {
        AlwaysOn,
        AutoStop
    }
}
