/*
 * Carries one redirectable device between gateway, presenter and view. DeviceRedirectToRemote is
 * the choice sent back; IsRedirected is read only where SupportsIsRedirected is true.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public class DeviceRedirectionDTO
    {
        public string DeviceFriendlyName { get; set; }

        public string DeviceUniqueID { get; set; }

        public RedirectedDeviceType DeviceType { get; set; }

        public bool DeviceRedirectToRemote { get; set; }

        public bool Useable { get; set; }

        public bool SupportsIsRedirected { get; set; }

        public bool IsRedirected { get; set; }
    }
}
