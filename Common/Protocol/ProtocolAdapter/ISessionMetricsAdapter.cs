/*
 * Contract for reading session metrics; the two bool methods also return a latency through out
 * parameters.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface ISessionMetricsAdapter
    {
        bool IsSsigCompleted(out long latency);

        bool IsStreaming(out long latency);

        long RoundTripTimeLatency();

        long GetToplogySize();

        long GetFPS();
    }
}
