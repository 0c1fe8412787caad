using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// Factory for constructing <see cref="ConnectionConfiguration"/> from broker and session inputs.
/// </summary>
public interface IDcvConfigurationFactory
{
    /// <summary>
    /// Builds a fully resolved <see cref="ConnectionConfiguration"/> from the given inputs.
    /// </summary>
    /// <param name="BrokerResource">Prepared DCV resource returned by the broker.</param>
    /// <param name="endpointsToTry">Optional override for the candidate endpoint list;
    /// when null, endpoints are derived from the resource itself.</param>
    /// <returns>A fully configured <see cref="ConnectionConfiguration"/>.</returns>
    ConnectionConfiguration Create(
        PreparedDcvResource BrokerResource,
        List<ExtendedDCVEndpoint> endpointsToTry = null);
}
