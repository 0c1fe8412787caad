using DCVcocoabindings;
using WorkSpacesClient.Common.Protocol;
namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>Translates a DCV topology update into the protocol-agnostic <see cref="Topology"/> list.</summary>
public interface ITopologyMapper
{
    /// <summary>Translates an array of DCV display heads into a list of protocol-agnostic <see cref="Topology"/> entries.</summary>
    List<Topology> DisplayHeadToTopology(DcvCocoaDisplayHead[] heads);
}
