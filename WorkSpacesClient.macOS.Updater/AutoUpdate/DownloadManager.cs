/*
 * Checks an appcast and downloads the package it names, sending synchronously through one shared
 * HttpClient with a ten-minute timeout. CheckForUpdates returns the highest parsable version as
 * UpdateInformation with an empty destination path. DownloadUpdate fetches a URL into a .part file
 * beside the destination and then moves it into place. Both go through Get, which retries only
 * HttpRequestException.
 */
using System.Xml.Linq;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.Updater.AutoUpdate;

// Reads a Sparkle appcast: each <item> carries an <enclosure> with the package URL, version and DSA signature.
public static class DownloadManager
{
    private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";
    private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };

    public static UpdateInformation CheckForUpdates(Uri appcastUrl, Version currentVersion, int retryCount)
    {
        var appcast = XDocument.Parse(Get(appcastUrl, retryCount, response => response.Content.ReadAsStringAsync().Result));

        var latest = appcast.Descendants("item")
            .Select(item => item.Element("enclosure"))
            .Where(enclosure => enclosure?.Attribute("url") != null)
            .Select(enclosure => new
            {
                Enclosure = enclosure,
                Version = (string)enclosure.Attribute(Sparkle + "version") ?? (string)enclosure.Parent.Element(Sparkle + "version")
            })
            .Where(entry => Version.TryParse(entry.Version, out _))
            .OrderByDescending(entry => Version.Parse(entry.Version))
            .FirstOrDefault();

        if (latest == null)
        {
            Log.Info("Appcast {0} lists no update", appcastUrl);
            return new UpdateInformation(false, "", "", "", "");
        }

        bool available = Version.Parse(latest.Version) > currentVersion;
        Log.Info("Latest version in appcast: {0}, current version: {1}, update available: {2}", latest.Version, currentVersion, available);

        return new UpdateInformation(available,
                                     latest.Version,
                                     new Uri(appcastUrl, (string)latest.Enclosure.Attribute("url")).ToString(),
                                     (string)latest.Enclosure.Attribute(Sparkle + "dsaSignature") ?? "",
                                     "");
    }

    public static void DownloadUpdate(string downloadUrl, string version, string destinationPath)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
        var partialPath = destinationPath + ".part";

        Get(new Uri(downloadUrl), 0, response =>
        {
            using (var file = File.Create(partialPath))
            {
                response.Content.ReadAsStream().CopyTo(file);
            }
            return true;
        });

        // Moving only after the body is fully written keeps a partial file from ever sitting at
        // destinationPath; an existing file there is overwritten.
        File.Move(partialPath, destinationPath, true);
        Log.Debug("Downloaded version {0} from {1} to {2}", version, downloadUrl, destinationPath);
    }

    private static T Get<T>(Uri url, int retryCount, Func<HttpResponseMessage, T> read)
    {
        // retryCount counts extra attempts, so 2 allows three sends. Once attempt reaches
        // retryCount the filter is false and the exception propagates; other exceptions, such as a
        // timeout's TaskCanceledException, are never retried.
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                using (var response = Client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    response.EnsureSuccessStatusCode();
                    // read runs before the response is disposed, so it must consume the body
                    // inside the call.
                    return read(response);
                }
            }
            catch (HttpRequestException ex) when (attempt < retryCount)
            {
                Log.Warning("Request to {0} failed ({1}), retrying", url, ex.Message);
            }
        }
    }
}
