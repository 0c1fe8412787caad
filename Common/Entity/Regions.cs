/*
 * Holds the built-in region data: one local default region and update URL maps keyed by region
 * name.
 */
namespace WorkSpacesClient.Common.Entity
{
    public static class Regions
    {
        private static readonly IReadOnlyDictionary<string, string> None = new Dictionary<string, string>();

        public static Region DefaultRegion { get; } = new Region("local", "local-1", "local");

        public static IReadOnlyDictionary<string, string> PREPROD_UPDATE_URLS => new Dictionary<string, string>
        {
            [DefaultRegion.Name] = new Uri(DefaultRegion.Endpoint, "updates/").ToString()
        };

        // Endpoint regions whose clients still read the first appcast format.
        public static IReadOnlySet<string> LEGACY_UPDATE_REGIONS { get; } = new HashSet<string>();

        /// <summary>
        /// All three tables return the same empty map, so Region.IsAirGapped is false for every
        /// name.
        /// </summary>
        public static IReadOnlyDictionary<string, string> DCA_UPDATE_URLS => None;

        public static IReadOnlyDictionary<string, string> APA_UPDATE_URLS => None;

        public static IReadOnlyDictionary<string, string> LCK_UPDATE_URLS => None;
    }
}
