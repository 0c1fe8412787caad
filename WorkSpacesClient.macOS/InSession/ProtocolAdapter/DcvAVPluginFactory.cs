/*
 * Creates a DcvAVPlugin for the given client, which keeps the webcam name as a pending request
 * until webcam status reaches Started.
 */
using DCVcocoabindings;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public class DcvAVPluginFactory : IDcvAVPluginFactory
    {
        public IAVPlugin Create(DcvCocoaClient dcvClient, string initialWebcamName)
        {
            return new DcvAVPlugin(dcvClient, initialWebcamName);
        }
    }
}
