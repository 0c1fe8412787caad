/*
 * Declares platform contracts: device details and folders, update URL lookups per region, opening
 * URLs, a Windows time zone id, member-less dialog and resource manager interfaces, and a closable
 * dialog window.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface IDevice
    {
        string ProductVersion { get; }

        string AppDataFolder { get; }

        string LogFolder { get; }

        string Platform { get; }

        string GetDeviceUUID();

        string GetUpdateUrl(Region region);

        string GetCustomUpdateUrl(Region region);

        void LaunchUrl(string url);
    }

    public interface ITimeZoneService
    {
        string GetWindowsEquivalentTimeZoneId();
    }

    public interface IDialogService
    {
    }

    public interface IDialogWindow
    {
        void CloseWindow();
    }

    public interface IResourceManager
    {
    }
}
