/*
 * Holds the branding data. ClientBrandingDto and DeviceTypeBrandingDto carry what the registration
 * service returns; PlatformWsAssetsDto is what CobrandingInteractor stores on disk and hands to
 * views; ClientCustomizationCache keeps the last fetched branding in memory.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService
{
    public class ClientBrandingDto
    {
        public DeviceTypeBrandingDto DeviceTypeOsx { get; set; }
    }

    public class DeviceTypeBrandingDto
    {
        public string LogoUrl { get; set; }

        public string SupportEmail { get; set; }

        public string SupportLink { get; set; }

        /// <summary>
        /// Keyed texts; CobrandingInteractor uses only the first value as the banner.
        /// </summary>
        public Dictionary<string, string> LoginMessage { get; set; }
    }

    public class PlatformWsAssetsDto
    {
        public bool IsCoBranded { get; set; }

        public string WorkSpaceBrandedUrlFullPath { get; set; }

        public string BannerDescription { get; set; }

        public string ItSupportUrl { get; set; }

        public string ItSupportEmailAddress { get; set; }

        public string ItSupportPhoneNumber { get; set; }

        public string SupportLinkUrl { get; set; }
    }

    public class ClientCustomizationCache
    {
        public ClientBrandingDto CachedBranding { get; set; }
    }
}
