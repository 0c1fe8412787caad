// Stand-in for the Sparkle framework's SUUpdater (as UpsparkleNet binds it): reads the appcast from the feed URL
// and reports what it finds through Sparkle's notifications; it installs nothing.
using System.Net.Http;
using System.Reflection;
using System.Xml.Linq;

using Foundation;

namespace UpsparkleNet
{
    [Register("SUUpdater")]
    public class SUUpdater : NSObject
    {
        private static readonly XNamespace SparkleNamespace = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        public static SUUpdater SharedUpdater { get; } = new SUUpdater();

        /// <summary>
        /// Only stored: Sparkle schedules periodic checks when this is on, while this stub checks
        /// only when CheckForUpdatesInBackground is called.
        /// </summary>
        public bool AutomaticallyChecksForUpdates { get; set; } = true;

        public NSObject WeakDelegate { get; set; }

        public NSUrl FeedURL { get; set; }

        public void CheckForUpdatesInBackground()
        {
            var feedUrl = (WeakDelegate as SUUpdaterDelegate)?.FeedURLStringForUpdater(this) ?? FeedURL?.ToString();
            Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient();
                    var appcast = XDocument.Parse(await client.GetStringAsync(feedUrl));
                    var newest = appcast.Descendants("item")
                        .Select(item => item.Element("enclosure"))
                        .Where(enclosure => enclosure != null)
                        .Select(enclosure => (Version: Version.TryParse((string)enclosure.Attribute(SparkleNamespace + "version") ?? (string)enclosure.Attribute(SparkleNamespace + "shortVersionString"), out var v) ? v : null,
                                              Url: (string)enclosure.Attribute("url")))
                        .Where(entry => entry.Version != null)
                        .OrderByDescending(entry => entry.Version)
                        .FirstOrDefault();
                    Report(Notifications.SUUpdaterDidFinishLoadingAppCastNotification, $"appcast {feedUrl} loaded");
                    // Sparkle compares sparkle:version with CFBundleVersion using its own
                    // comparator; this stub compares System.Version values against
                    // CFBundleShortVersionString and skips items whose version Version.TryParse
                    // rejects.
                    if (newest.Version != null && newest.Version > CurrentVersion())
                    {
                        Report(Notifications.SUUpdaterDidFindValidUpdateNotification, $"update {newest.Version} found at {newest.Url}");
                    }
                    else
                    {
                        Report(Notifications.SUUpdaterDidNotFindUpdateNotification, "no update found");
                    }
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is System.Xml.XmlException || ex is InvalidOperationException || ex is UriFormatException)
                {
                    Console.WriteLine($"Sparkle: update check of {feedUrl} failed: {ex.Message}");
                }
            });
        }

        private static Version CurrentVersion()
        {
            var bundleVersion = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString")?.ToString();
            return Version.TryParse(bundleVersion, out var version) ? version : Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);
        }

        private void Report(NSString notification, string text)
        {
            Console.WriteLine("Sparkle: " + text);
            NSNotificationCenter.DefaultCenter.PostNotificationName(notification, this);
        }
    }

    [Register("SUUpdaterDelegate")]
    public class SUUpdaterDelegate : NSObject
    {
        [Export("feedURLStringForUpdater:")]
        public virtual string FeedURLStringForUpdater(SUUpdater updater)
        {
            return null;
        }
    }
}
