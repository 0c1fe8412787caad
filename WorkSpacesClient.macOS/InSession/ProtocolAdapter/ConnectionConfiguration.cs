/*
 * Holds the resolved DCV connection settings as a struct of public fields;
 * IDcvConfigurationFactory.Create builds one and IDcvAdapter.ConnectAsync consumes it.
 */
using DCVcocoabindings;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// Fully resolved settings used to connect a DCV client to a session.
/// </summary>
public struct ConnectionConfiguration
{
    public string Host;
    public ushort WebPort;
    public ushort QuicPort;
    public string WebUrlPath;
    public DcvCocoaTransportSelection TransportSelection;
    public DcvCocoaScaling ImageScaling;
    public DcvCocoaProxyConfig Proxy;
    public bool EnableTimezoneRedirection;
    public DcvCocoaCustomChannel[] CustomChannels;
    public string CertificateStore;
    public string AlpnVersions;
    public nuint LogQuicStatsPeriodMs;
    public ExtendedDCVEndpoint CurrentEndpoint;
    /// <summary>
    /// Copying the struct copies only references here and in CustomChannels, so every copy shares
    /// one list and array.
    /// </summary>
    public List<ExtendedDCVEndpoint> RemainingEndpoints;
    public string GwToken;
}
