/*
 * Describes a region by name, endpoint region and realm, and resolves the service address from an
 * environment variable with a local default. The static helpers check names against the update
 * tables and legacy set held in Regions.
 */
using Newtonsoft.Json;

namespace WorkSpacesClient.Common.Entity
{
    public class Region
    {
        public const string ServiceUrlVariable = "WORKSPACES_SERVICE_URL";
        private const string DefaultServiceUrl = "http://127.0.0.1:5080";

        public Region(string name, string endpointRegion, string realm)
        {
            Name = name;
            EndpointRegion = endpointRegion;
            Realm = realm;
        }

        public string Name { get; }

        public string EndpointRegion { get; }

        public string Realm { get; }

        /// <summary>
        /// Re-read on every access, so a change to the variable shows up on the next read;
        /// JsonIgnore leaves it out of Newtonsoft serialization.
        /// </summary>
        [JsonIgnore]
        public Uri Endpoint
        {
            get
            {
                var url = Environment.GetEnvironmentVariable(ServiceUrlVariable);
                if (string.IsNullOrWhiteSpace(url))
                {
                    url = DefaultServiceUrl;
                }
                return new Uri(url.TrimEnd('/') + "/");
            }
        }

        public static bool IsAirGapped(string regionName)
        {
            // The null check comes first because dictionary key lookups throw on a null key.
            return regionName != null
                && (Regions.DCA_UPDATE_URLS.ContainsKey(regionName)
                    || Regions.APA_UPDATE_URLS.ContainsKey(regionName)
                    || Regions.LCK_UPDATE_URLS.ContainsKey(regionName));
        }

        public static bool IsLegacyUpdateRegion(string endpointRegion)
        {
            return Regions.LEGACY_UPDATE_REGIONS.Contains(endpointRegion);
        }
    }
}
