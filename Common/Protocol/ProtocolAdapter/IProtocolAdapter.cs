/*
 * Contract for a remote display protocol: state-change and RTT events, a name and its audio and
 * video plugin; ProtocolManager holds the current one.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IProtocolAdapter
    {
        event EventHandler<ProtocolState> ProtocolStateChanged;

        event EventHandler<int> RTTUpdated;

        string Name { get; }

        bool SafeTerminateAfterExit { get; }

        IAVPlugin AVPlugin { get; }
    }
}
