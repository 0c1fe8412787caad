// Stand-in for Apple's Foundation binding (.NET for macOS): the process, its bundle (Info.plist beside the program), folders and time zone.
using System.Xml.Linq;

namespace Foundation
{
    public enum NSSearchPathDirectory : ulong
    {
        ApplicationSupportDirectory = 14,
    }

    [Flags]
    public enum NSSearchPathDomain : ulong
    {
        User = 1,
    }

    public struct NSOperatingSystemVersion
    {
        public nint Major;
        public nint Minor;
        public nint PatchVersion;

        public override string ToString() => $"{Major}.{Minor}.{PatchVersion}";
    }

    public class NSProcessInfo : NSObject
    {
        public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

        public string[] Arguments => Environment.GetCommandLineArgs();

        public NSOperatingSystemVersion OperatingSystemVersion
        {
            get
            {
                var version = Environment.OSVersion.Version;
                return new NSOperatingSystemVersion { Major = version.Major, Minor = version.Minor, PatchVersion = Math.Max(0, version.Build) };
            }
        }
    }

    public class NSBundle : NSObject
    {
        readonly Dictionary<string, string> _info;

        NSBundle(string infoPlist)
        {
            _info = new Dictionary<string, string>();
            if (File.Exists(infoPlist))
            {
                var entries = XDocument.Load(infoPlist).Root.Element("dict").Elements().ToList();
                for (var i = 0; i + 1 < entries.Count; i += 2)
                {
                    _info[entries[i].Value] = entries[i + 1].Value;
                }
            }
        }

        public static NSBundle MainBundle { get; } = new NSBundle(Path.Combine(AppContext.BaseDirectory, "Info.plist"));

        public static NSBundle FromPath(string path) => Directory.Exists(path) ? new NSBundle(Path.Combine(path, "Contents", "Info.plist")) : null;

        public NSObject ObjectForInfoDictionary(string key) => _info.TryGetValue(key, out var value) ? new NSString(value) : null;
    }

    public static class NSSearchPath
    {
        /// <summary>
        /// Both arguments are ignored: this stub always returns the per-user application data
        /// folder, while Foundation returns the path for the requested directory and domains.
        /// </summary>
        public static string[] GetDirectories(NSSearchPathDirectory directory, NSSearchPathDomain domainMask, bool expandTilde = true) =>
            new[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create) };
    }

    public class NSTimeZone : NSObject
    {
        public static NSTimeZone LocalTimeZone => new NSTimeZone();

        public string Name => TimeZoneInfo.Local.Id;
    }

    public class NSCoder : NSObject { }
}
