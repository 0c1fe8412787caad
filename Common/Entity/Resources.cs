/*
 * Declares the data handed to session construction: PCoIP connection details (address, port, SNI,
 * IP version, session id), the PCoIP allocation request, and three Highlander and DCV classes
 * without members.
 */
namespace WorkSpacesClient.Common.Entity
{
    public class PreparedResource
    {
        public string ConnectionTag { get; set; }

        public string Ip { get; set; }

        /// <summary>
        /// A plain int, so nothing in this class holds it to the 1 to 65535 port range.
        /// </summary>
        public int Port { get; set; }

        public string SessionId { get; set; }

        public string Sni { get; set; }

        public string IpVersion { get; set; }
    }

    // What PrepareWorkspace hands to SessionProvision for a PCoIP workspace: who asks for which workspace.
    public class PcoipAllocatedResource
    {
        public string WorkspaceId { get; set; }

        public string SessionToken { get; set; }

        public string Username { get; set; }

        public string RegistrationCode { get; set; }
    }

    public class PreparedHighlanderResource
    {
    }

    public class HighlanderResourceSummary
    {
    }

    public class DcvResourceSummary
    {
    }
}
