using System.Reflection;
using Foundation;

namespace WorkSpacesClient.macOS.Updater.Util;

// The daemon updates the installed client, so it compares with that client's version, read at start where
// Constants.MAC_VERSION_LOCATION says (the app bundle's Info, then the key); with no client installed, its own.
public static class ApplicationVersion
{
    public static Version VERSION { get; } = Read(Constants.MAC_VERSION_LOCATION)
        ?? (Assembly.GetEntryAssembly() ?? typeof(ApplicationVersion).Assembly).GetName().Version;

    public static Version Read(string location)
    {
        // For example, bundle "/Applications/WorkSpaces.app" and key "CFBundleShortVersionString".
        // A location without "/Contents/" throws here.
        var bundle = location[..location.LastIndexOf("/Contents/", StringComparison.Ordinal)];
        var key = location[(location.LastIndexOf(' ') + 1)..];
        // Null when there is no bundle, no such key or no parsable version, which sends VERSION to
        // its fallback.
        return Version.TryParse(NSBundle.FromPath(bundle)?.ObjectForInfoDictionary(key)?.ToString(), out var version) ? version : null;
    }
}
