namespace WorkSpacesClient.Common.Entity
{
    public class PreparedResource
    {
        public string ConnectionTag { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public string SessionId { get; set; }

        public string Sni { get; set; }

        public string IpVersion { get; set; }
    }

    public class PcoipAllocatedResource
    {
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
