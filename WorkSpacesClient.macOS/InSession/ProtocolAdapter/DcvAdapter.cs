/*
 * Opens DCV sessions and probes endpoints through the DCV Cocoa bindings. ConnectAsync builds a
 * client from a ConnectionConfiguration and fills a dictionary with host, port and transport, plus
 * gateway type and IP version when an endpoint was chosen. It then starts the client's
 * asynchronous connect with that dictionary and returns the client; the disconnection and
 * completion handlers passed in go straight to that call. ProbeEndpoints passes the probes and
 * handler to the bindings' probe call.
 */
using Foundation;
using DCVcocoabindings;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public class DcvAdapter : IDcvAdapter
    {
        public DcvCocoaClient ConnectAsync(ConnectionConfiguration config, DcvCocoaSessionTarget session,
            string extensionData, DcvCocoaDisconnectionHandler disconnectionHandler,
            DcvCocoaCompletionHandler completionHandler)
        {
            DcvCocoaClient dcvCocoaClient = new DcvCocoaClient("Ws-client", config.Host, config.WebPort, config.QuicPort, config.TransportSelection, config.Proxy, config.WebUrlPath, config.AlpnVersions, config.CertificateStore, config.LogQuicStatsPeriodMs)
            {
                EnableTimezoneRedirection = config.EnableTimezoneRedirection,
                CustomChannels = config.CustomChannels
            };

            var dict = new NSMutableDictionary();
            dict.SetValueForKey(new NSString(config.Host), new NSString("hostname"));
            // The reported port follows the transport: Quic reports QuicPort, any other selection
            // reports WebPort; for example Quic with QuicPort 4443 gives "4443".
            string port = config.TransportSelection == DcvCocoaTransportSelection.Quic ? config.QuicPort.ToString() : config.WebPort.ToString();
            dict.SetValueForKey(new NSString(port), new NSString("port"));
            // Any selection other than Quic is labelled "TCP".
            string transport = config.TransportSelection == DcvCocoaTransportSelection.Quic ? "QUIC" : "TCP";
            dict.SetValueForKey(new NSString(transport), new NSString("transport"));
            // CurrentEndpoint is set only when the configuration was built from an endpoint list,
            // so these two keys are absent otherwise.
            if (config.CurrentEndpoint != null)
            {
                dict.SetValueForKey(new NSString(config.CurrentEndpoint.gatewayType.ToString()), new NSString("gatewayType"));
                dict.SetValueForKey(new NSString(config.CurrentEndpoint.ipVersion.ToString()), new NSString("ipVersion"));
            }
            dcvCocoaClient.ConnectAsync(session, extensionData, dict, disconnectionHandler, completionHandler);
            return dcvCocoaClient;
        }

        public void ProbeEndpoints(DcvCocoaProbeEndpoint[] endpointProbes,
            DcvCocoaProbeCompletionHandler completionHandler)
        {
            DcvCocoa.Probe(endpointProbes, 5000, completionHandler);
        }
    }
}
