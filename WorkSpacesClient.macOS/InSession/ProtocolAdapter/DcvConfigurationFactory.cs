/*
 * Builds a ConnectionConfiguration for a DCV connection from a prepared broker resource. Ports,
 * proxy, URL path and a transport with its host come first from the resource, and a proxy setting
 * for TCP only overrides the resource's transport type. When a list of endpoints still to try is
 * passed, the first endpoint in the resource's own order that is still in that list replaces those
 * values. It is then removed from the list, and the shorter list becomes RemainingEndpoints.
 * Repeated calls therefore move through the endpoints one at a time until
 * GetNextExtendedDCVEndpoint throws.
 */
using System;
using System.Collections.Generic;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using DCVcocoabindings;
using System.Globalization;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public class DcvConfigurationFactory : IDcvConfigurationFactory
    {
        public ConnectionConfiguration Create(PreparedDcvResource brokerResource, List<ExtendedDCVEndpoint> endpointsToTry = null)
        {
            ConnectionConfiguration config = new ConnectionConfiguration();

            config.QuicPort = (ushort)brokerResource.QuicPort;
            config.WebPort = (ushort)brokerResource.TcpPort;
            config.Proxy = GetProxyFromBrokerResource(brokerResource);
            config.EnableTimezoneRedirection = true;
            config.ImageScaling = DcvCocoaScaling.None;
            // Trailing slashes are removed, so "/gw/" becomes "/gw"; a missing path becomes an
            // empty string.
            config.WebUrlPath = brokerResource.DCVTcpGatewayPath?.TrimEnd('/') ?? ""; 

            // UseTCPOnlyForWSP takes priority over DCVTransportType; any type other than QUIC_ONLY
            // or TCP_ONLY uses QUIC.
            switch(brokerResource.ProxySettings?.UseTCPOnlyForWSP == true ? DcvTransportType.TCP_ONLY : brokerResource.DCVTransportType)
            {
                case DcvTransportType.QUIC_ONLY:
                    config.TransportSelection = DcvCocoaTransportSelection.Quic;
                    config.Host = brokerResource.DcvQuicGatewayHost;
                    break;
                case DcvTransportType.TCP_ONLY:
                    config.TransportSelection = DcvCocoaTransportSelection.Tcp;
                    config.Host = brokerResource.DcvTcpGatewayHost;
                    break;
                default:
                    config.TransportSelection = DcvCocoaTransportSelection.Quic;
                    config.Host = brokerResource.DcvQuicGatewayHost;
                    break;
            }

            if (endpointsToTry != null)
            {
                ExtendedDCVEndpoint endpoint = GetNextExtendedDCVEndpoint(brokerResource.ExtendedDCVEndpoints,
                    endpointsToTry);
                config.CurrentEndpoint = endpoint;
                // The caller's list is changed in place, and that same list object becomes
                // RemainingEndpoints.
                endpointsToTry.Remove(endpoint);
                config.RemainingEndpoints = endpointsToTry;

                config.QuicPort = endpoint.port;
                // A tcpPort that is not a valid ushort, such as null or "abc", falls back to the
                // endpoint's QUIC port.
                config.WebPort = ushort.TryParse(endpoint.tcpPort, out ushort gwTcpPort) ? gwTcpPort : endpoint.port;
                // The transport string is compared to the Tcp gateway type name without regard to
                // case; any other value selects Quic.
                config.TransportSelection = endpoint.transport.ToUpper(CultureInfo.InvariantCulture) == DcvGatewayType.Tcp.ToString().ToUpper(CultureInfo.InvariantCulture)
                    ? DcvCocoaTransportSelection.Tcp
                    : DcvCocoaTransportSelection.Quic;
                config.Host = endpoint.hostname;
                config.GwToken = endpoint.gatewayAuthToken;
                // The endpoint's routing path replaces the resource path, with the same slash
                // trimming and an empty string when it is missing.
                config.WebUrlPath = endpoint.additionalEndpointAttributes?.routingPath?.TrimEnd('/') ?? "";
            }

            Log.Info("Connecting WorkSpace using {TransportSelection} transport type", config.TransportSelection);
            return config;
        }

        private DcvCocoaProxyConfig GetProxyFromBrokerResource(PreparedDcvResource brokerResource)
        {
            // These no-proxy defaults stay in place unless a case below changes them.
            DcvCocoaProxyConfig dcvCocoaProxyConfig = new DcvCocoaProxyConfig();
            dcvCocoaProxyConfig.Type = DcvCocoaProxyType.None;
            dcvCocoaProxyConfig.Username = null;
            dcvCocoaProxyConfig.Password = null;
            dcvCocoaProxyConfig.Port = 0;
            dcvCocoaProxyConfig.Host = string.Empty;

            try
            {
                ProxySettings proxySettings = brokerResource.ProxySettings;
                if (proxySettings.UseProxyForWSPTCP)
                {
                    switch (proxySettings.ProxyType)
                    {
                        case ProxyType.None:
                            Log.Debug("Not using any proxy");
                            break;
                        case ProxyType.Custom:
                            Log.Debug("Using custom proxy");
                            dcvCocoaProxyConfig.Host = proxySettings.ProxyAddress;
                            // If ProxyPort is not a valid ushort, the catch logs it and the result
                            // keeps the Host set above but Type None.
                            dcvCocoaProxyConfig.Port = ushort.Parse(proxySettings.ProxyPort);
                            dcvCocoaProxyConfig.Type = DcvCocoaProxyType.Manual;
                            break;
                        case ProxyType.System:
                            Log.Debug("Using system proxy");
                            dcvCocoaProxyConfig.Type = DcvCocoaProxyType.System;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning($"Unable to parse proxy: {ex}");
            }

            return dcvCocoaProxyConfig; 
        }

        /// <summary>
        /// Priority comes from the order of supportedEndpoints, and membership uses the endpoint
        /// type's equality. If no endpoint is in both lists, this throws InvalidOperationException,
        /// which Create does not catch.
        /// </summary>
        private ExtendedDCVEndpoint GetNextExtendedDCVEndpoint(List<ExtendedDCVEndpoint> supportedEndpoints, List<ExtendedDCVEndpoint> endpointsToTry)
        {
            foreach (ExtendedDCVEndpoint endpoint in supportedEndpoints)
            {
                if (endpointsToTry.Contains(endpoint))
                {
                    return endpoint;
                }
            }
            throw new InvalidOperationException("No endpoints to attempt a connection");
        }
    }
}
