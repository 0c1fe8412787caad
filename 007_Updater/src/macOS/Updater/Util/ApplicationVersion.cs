using System.Reflection;
using System.Xml.Linq;

namespace WorkSpacesClient.macOS.Updater.Util;

// The daemon updates the installed client, so it compares with that client's version, read at start where
// Constants.MAC_VERSION_LOCATION says (the Info.plist without its extension, then the key); with no client installed, its own.
public static class ApplicationVersion
{
    public static Version VERSION { get; } = Read(Constants.MAC_VERSION_LOCATION)
        ?? (Assembly.GetEntryAssembly() ?? typeof(ApplicationVersion).Assembly).GetName().Version;

    public static Version Read(string location)
    {
        var plist = location[..location.LastIndexOf(' ')] + ".plist";
        var key = location[(location.LastIndexOf(' ') + 1)..];
        var value = File.Exists(plist)
            ? XDocument.Load(plist).Descendants("key").FirstOrDefault(k => k.Value == key)?.ElementsAfterSelf().FirstOrDefault()?.Value
            : null;
        return Version.TryParse(value, out var version) ? version : null;
    }
}
