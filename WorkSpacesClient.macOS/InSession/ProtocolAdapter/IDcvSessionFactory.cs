using WorkSpacesClient.Common.Entity;
using DCVcocoabindings;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// Factory for constructing DCV session parameters from a prepared broker resource.
/// </summary>
public interface IDcvSessionFactory
{
    /// <summary>
    /// Assembles a fully populated <see cref="DcvCocoaSessionTarget"/> from a broker resource.
    /// </summary>
    /// <param name="BrokerResource">Prepared DCV resource returned by the broker.</param>
    /// <returns>A <see cref="DcvCocoaSessionTarget"/> ready for use with DcvCocoaClient.ConnectAsync.</returns>
    DcvCocoaSessionTarget Create(PreparedDcvResource BrokerResource);
}
