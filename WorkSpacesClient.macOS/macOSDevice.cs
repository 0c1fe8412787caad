/*
 * Supplies the macOS host's identity and paths to the common client layer. Version and release
 * date come from the main bundle's info dictionary, the device identifier comes from the platform
 * UUID read through IOKit with the first active network hardware address as a fallback, and update
 * endpoints are chosen from regional lookup tables before the bundle's configured URL is used.
 * Directory properties build on one another: the assets path is derived from the base path, and
 * the log folder from the application data folder.
 */
using System;
using System.Net.NetworkInformation;
using Foundation;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.IO;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.Utils;
using AppKit;

namespace WorkSpacesClient.macOS
{
    public class macOSDevice : IDevice
    {
        private const string CLIENT_VERSION_KEY = "Client Version";
        private const string RELEASE_DATE_KEY = "Release Date";
        private const string UPDATE_URL_KEY = "UpdateUrl";
        private const string MONO_BUNDLE = "MonoBundle";
        private const string RESOURCES_DIR = "Resources";
        private const string ASSETS_DIR = "Assets";

        [DllImport("/System/Library/Frameworks/IOKit.framework/IOKit", EntryPoint = "IOServiceGetMatchingService")]
        public static extern uint IOServiceGetMatchingService(uint masterPort, nint matching);

        [DllImport("/System/Library/Frameworks/IOKit.framework/IOKit", EntryPoint = "IOServiceMatching")]
        public static extern nint IOServiceMatching(string s);

        [DllImport("/System/Library/Frameworks/IOKit.framework/IOKit", EntryPoint = "IORegistryEntryCreateCFProperty")]
        public static extern nint IORegistryEntryCreateCFProperty(uint entry, nint key, nint allocator, uint options);

        [DllImport("/System/Library/Frameworks/IOKit.framework/IOKit", EntryPoint = "IOObjectRelease")]
        public static extern int IOObjectRelease(uint o);

        [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFRelease")]
        public static extern void CFRelease(nint cf);

        private const string IO_PLATFORM_EXPERT_DEVICE = "IOPlatformExpertDevice";
        private const string IO_PLATFORM_UUID = "IOPlatformUUID";
        private const uint MASTER_PORT = 0;

        /// <summary>
        /// Reads the bundle info key each time; returns the literal Not Found when the key is
        /// absent.
        /// </summary>
        public virtual string ProductVersion => NSBundle.MainBundle.ObjectForInfoDictionary(CLIENT_VERSION_KEY)?.ToString() ?? "Not Found";

        public string ClientReleaseDate =>
            NSBundle.MainBundle.ObjectForInfoDictionary(RELEASE_DATE_KEY)?.ToString() ?? "Not Found";

        public string Platform => "OSX";

        public string PlatformForCoBranding => Platform;

        public string PlatformAppName => "Mac";

        public string GetIp() => "10.0.0.1";

        /// <summary>
        /// Uses the hardware address of the first network interface that is up and has a non-empty
        /// address, formatted as a hex string such as 001122334455, and returns Unknown when none
        /// qualifies.
        /// </summary>
        public string GetSerialNumber()
        {
            string serialNumber = null;
            try
            {
                // Only NetworkInformationException is caught here; any other exception from the
                // enumeration propagates to the caller.
                serialNumber = NetworkInterface.GetAllNetworkInterfaces().Where(nic => nic.OperationalStatus == OperationalStatus.Up).Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault(address => !string.IsNullOrEmpty(address));
            }
            catch (NetworkInformationException e)
            {
                Log.Debug($"GetAllNetworkInterfaces fails: {e}");
            }

            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                return serialNumber;
            }

            return "Unknown";
        }

        /// <summary>
        /// When the Mac OS installation disk is replaced, the serial number will not change.
        /// However, the guid fetched from IORegistryEntry can change(Mac OS installation disk cloning process)
        /// In such a scenario, the client would not be able to log in since the DeviceGuid differs
        /// Hence the DeviceGuid is fetched with the serial number as a fallback if there is an error fetching IORegistryEntry
        /// </summary>
        public string GetDeviceUUID()
        {
            var guid = string.Empty;
            try
            {
                // A service value of 0 means no matching registry entry, in which case the method
                // returns the empty string rather than falling back.
                var service = IOServiceGetMatchingService(MASTER_PORT, IOServiceMatching(IO_PLATFORM_EXPERT_DEVICE));
                if (service != 0)
                {
                    var property = new NSString(IO_PLATFORM_UUID).Handle;

                    // The property is created with a Create call, so the caller owns the returned
                    // object and must release it once it has been copied into a managed string.
                    var cfProperty = IORegistryEntryCreateCFProperty(service, property, IntPtr.Zero, 0);
                    if (cfProperty != IntPtr.Zero)
                    {
                        // Copies the value into a managed string before the native object is
                        // released on the next line.
                        guid = NSString.FromHandle(cfProperty);
                        CFRelease(cfProperty);
                    }

                    IOObjectRelease(service); //force memory management on the C# side
                }
            }
            catch (Exception e)
            {
                Log.Debug($"Falling back to get uuid from serial number due to: {e}");
                // Only an exception triggers the serial-number fallback; a missing service or
                // property still yields an empty result.
                return GetSerialNumber();
            }

            return guid;
        }

        /// <summary>
        /// Tables are checked in a fixed order and the first one containing the region name wins;
        /// one specific region name maps to a hard-coded address, and every other name falls
        /// through to the bundle's configured URL, which may be null.
        /// </summary>
        public virtual string GetUpdateUrl(Region region)
        {
            if (Regions.PREPROD_UPDATE_URLS.ContainsKey(region.Name))
            {
                return Regions.PREPROD_UPDATE_URLS[region.Name];
            }
            else if (Regions.DCA_UPDATE_URLS.ContainsKey(region.Name))
            {
                return Regions.DCA_UPDATE_URLS[region.Name];
            }
            else if (Regions.APA_UPDATE_URLS.ContainsKey(region.Name))
            {
                return Regions.APA_UPDATE_URLS[region.Name];
            }
            else if (Regions.LCK_UPDATE_URLS.ContainsKey(region.Name))
            {
                return Regions.LCK_UPDATE_URLS[region.Name];
            }
            
            else if (region.Name == "wszhy")
            {
                return "https://cn-client-updates.example/";
            }
            return NSBundle.MainBundle.ObjectForInfoDictionary(UPDATE_URL_KEY)?.ToString();
        }

        public string GetCustomUpdateUrl(Region region)
        {
            // Appends custom to the regional base, so a base ending in X/ becomes X/custom; if the
            // base is null, the result is just custom.
            return GetUpdateUrl(region) + "custom";
        }

        public void LaunchUrl(string url)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromString(url));
        }

        public string BaseDirectory
        {
            get
            {
                // The application domain base directory ends in a separator, so GetDirectoryName
                // returns that directory itself; for example .../Contents/MonoBundle/ becomes
                // .../Contents/MonoBundle.
                var basePath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
                if (basePath.EndsWith(MONO_BUNDLE, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Strips the trailing folder name, matched case-insensitively, so
                    // .../Contents/MonoBundle becomes .../Contents/, which the assets path then
                    // extends to .../Contents/Resources/Assets.
                    basePath = basePath.Remove(basePath.Length - MONO_BUNDLE.Length, MONO_BUNDLE.Length);
                }
                return basePath;
            }
        }

        public string AssetsDirectory
        {
            get
            {
                return Path.Combine(this.BaseDirectory, RESOURCES_DIR, ASSETS_DIR);
            }
        }

        public virtual string AppDataFolder
        {
            get
            {
                // Takes the first user-domain Application Support directory and nests two fixed
                // folder names under it, adding a trailing separator so callers can append file
                // names directly.
                var userApplicationSupportPath = NSSearchPath.GetDirectories(NSSearchPathDirectory.ApplicationSupportDirectory,
                    NSSearchPathDomain.User)[0];
                return Path.Combine(userApplicationSupportPath, "Amazon Web Services", "Amazon WorkSpaces")
                    + Path.DirectorySeparatorChar;
            }
        }

        public virtual string LogFolder => Path.Combine(this.AppDataFolder, "logs");

        public string HostOS => "macOS";

        public string HostOSVersion => NSProcessInfo.ProcessInfo.OperatingSystemVersion.ToString();

        public Proxy Proxy => Proxy.Empty;

        public string GetVendorName()
        {
            return string.Empty;
        }

        public string GetModelNumber()
        {
            return string.Empty;
        }
    }
}
