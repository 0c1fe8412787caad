/*
 * Pairs the streamed resource's id and protocol with the chosen DCV endpoint and session id;
 * ISessionManager.CurrentSession holds one of these.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.Entity
{
    public class WorkspaceSession
    {
        public StreamableResource StreamableResource { get; set; }

        public ExtendedDCVEndpoint DcvConnectionEndpoint { get; set; }

        public string SessionId { get; set; }
    }

    public class StreamableResource
    {
        public string ResourceId { get; set; }

        public Protocols Protocol { get; set; }
    }
}
