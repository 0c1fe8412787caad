using Metal;

namespace WorkSpacesClient.macOS.Util
{
    /// <summary>
    /// Utility class to check device capabilities
    /// </summary>
    public class DeviceCapabilityUtils
    {
        private const string GPU_NON_METAL = "non-Metal";
        private const string GPU_METAL = "Metal";
        /// <summary>
        /// Whether Metal is supported by the current macOS system or not.
        /// </summary>
        public static bool SupportMetalRendering
        {
            get
            {
                // Devices are enumerated on every read. The result is not cached.
                IMTLDevice[]? allDevices = MTLDevice.GetAllDevices();
                // A null or empty device list means no Metal support.
                if (allDevices != null && allDevices.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Yields one of two fixed labels, chosen by SupportMetalRendering.
        /// </summary>
        public static string GPUCapability
        {
            get
            {
                if (SupportMetalRendering)
                    return GPU_METAL;
                else
                    return GPU_NON_METAL;
            }
        }
    }
}
