using DCVcocoabindings;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;


namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// DCV session adapter for macOS.
/// Implementations are responsible for populating <see cref="ConnectionConfiguration"/>
/// and <see cref="DcvCocoaLoggerOptions"/> from the macOS service implementations injected
/// into the factory — use defaults from the macOS service implementations if not configurable.
/// </summary>
public interface IDcvAdapter
{
    /// <summary>
    /// Creates and connects a DCV client to the session described by the given parameters.
    /// </summary>
    /// <param name="config">Fully resolved connection configuration.</param>
    /// <param name="session">Assembled DCV session parameters from <see cref="IDcvSessionFactory.Create"/>.</param>
    /// <param name="extensionData">Optional extension data string passed to DcvCocoaClient.ConnectAsync.</param>
    /// <param name="disconnectionHandler">
    /// Handler invoked when the client disconnects — typically the result of
    /// <see cref="IDisconnectionAdapterFactory.CreateDisconnectionAdapter"/>.
    /// </param>
    /// <param name="completionHandler">
    /// Optional handler invoked once the connection attempt resolves.
    /// Implementations may wrap this internally for timeout or retry logic;
    /// callers receive it unchanged.
    /// </param>
    /// <returns>The connected <see cref="DcvCocoaClient"/> instance.</returns>
    DcvCocoaClient ConnectAsync(
        ConnectionConfiguration config,
        DcvCocoaSessionTarget session,
        string extensionData,
        DcvCocoaDisconnectionHandler disconnectionHandler,
        DcvCocoaCompletionHandler completionHandler);

    /// <summary>
    /// Probes a list of candidate endpoints to determine reachability before connection.
    /// </summary>
    /// <param name="endpointProbes">Endpoints to probe.</param>
    /// <param name="completionHandler">Called with the probe results once all endpoints have been evaluated.</param>
    void ProbeEndpoints(
        DcvCocoaProbeEndpoint[] endpointProbes,
        DcvCocoaProbeCompletionHandler completionHandler);
}
