/*
 * The result of an appcast check: whether a newer version exists, plus its version string,
 * absolute download URL and DSA signature, with empty strings when the appcast lists nothing.
 * Availability and destination path stay settable.
 */
namespace WorkSpacesClient.macOS.Updater.AutoUpdate;

public class UpdateInformation
{
    public UpdateInformation(bool updateAvailable, string updateVersion, string downloadUrl, string dsaSignature, string destinationPath)
    {
        UpdateAvailable = updateAvailable;
        UpdateVersion = updateVersion;
        DownloadUrl = downloadUrl;
        DsaSignature = dsaSignature;
        DestinationPath = destinationPath;
    }

    public bool UpdateAvailable { get; set; }

    public string UpdateVersion { get; }

    public string DownloadUrl { get; }

    public string DsaSignature { get; }

    public string DestinationPath { get; set; }
}
