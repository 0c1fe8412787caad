/*
 * Declares building a streaming session for PCoIP, DCV or Highlander from prepared or summary
 * resources, with a separate Highlander auto-reconnect entry; overloads are chosen by argument
 * type.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.InSession
{
    public interface ISessionFactory
    {
        void ConstructPcoipSession(PreparedResource resource);

        void ConstructDcvSession(PreparedDcvResource dcvResource);

        void ConstructDcvSession(DcvResourceSummary dcvResource);

        void ConstructHighlanderSession();

        void ConstructHighlanderSession(PreparedHighlanderResource resource);

        void ConstructHighlanderSession(HighlanderResourceSummary resource);

        void ConstructHighlanderSessionForAutoReconnect(PreparedHighlanderResource resource);
    }
}
