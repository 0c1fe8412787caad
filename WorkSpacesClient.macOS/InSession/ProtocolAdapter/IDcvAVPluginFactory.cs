using DCVcocoabindings;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// Factory for constructing DCV AV plugin instances. Produces both the webcam plugin
/// (bound to DcvCocoaClient) and the realtime/audio interfaces.
/// </summary>
public interface IDcvAVPluginFactory
{
    /// <summary>
    /// Creates a fully configured DcvAVPlugin for a DCV session.
    /// </summary>
    /// <param name="dcvClient">The Cocoa-bound DCV client instance.</param>
    /// <param name="initialWebcamName">The webcam device name to use initially.</param>
    /// <returns>A fully configured DcvAVPlugin instance.</returns>
    IAVPlugin Create(DcvCocoaClient dcvClient, string initialWebcamName);
}
