/*
 * Supplies the updater with its device, region, update folder and fixed file and process names.
 * The region comes from the first registration that has a region, taken from the newest readable
 * user-settings file under the users folder. When no such registration exists, the default region
 * applies.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.macOS.Updater.Configuration;

// The daemon runs for every user of the Mac: it follows the registration in the most recently saved user settings.
public class MacOSUpdaterConfiguration
{
    private const string UPDATES_DIRNAME = "updates";

    public MacOSUpdaterConfiguration(IDevice device, string usersFolder = null)
    {
        Device = device;
        CurrentRegistration = FindCurrentRegistration(usersFolder ?? Constants.MAC_USERS_DIR);
        Region = CurrentRegistration?.Region ?? Regions.DefaultRegion;
    }

    public IDevice Device { get; }

    public Region Region { get; }

    public RegistrationPersistenceDto CurrentRegistration { get; }

    /// <summary>
    /// Lives under the device's app-data folder, so it depends on the IDevice passed in.
    /// </summary>
    public string UpdatesDirectory => Path.Combine(Device.AppDataFolder, UPDATES_DIRNAME);

    public string AppCastFileName => Constants.MAC_APPCAST_FILE_NAME;

    public string CustomAppcastName => Constants.CUSTOM_APPCAST_NAME;

    public string InstallerName => Constants.MAC_INSTALLER_NAME;

    public string ClientProcessName => Constants.MAC_CLIENT_PROCESS_NAME;

    private RegistrationPersistenceDto FindCurrentRegistration(string usersFolder)
    {
        // A missing users folder yields no registration, and the constructor then falls back to
        // the default region.
        if (!Directory.Exists(usersFolder))
        {
            return null;
        }

        // Only homes that actually contain a settings file are considered, newest write first: a
        // file saved yesterday is read before one saved last month.
        var settingsFiles = Directory.GetDirectories(usersFolder)
            .Select(home => Path.Combine(home, Constants.MAC_USER_SETTINGS_RELATIVE_PATH))
            .Where(File.Exists)
            .OrderByDescending(File.GetLastWriteTimeUtc);

        var persistence = new SettingsPersistenceGateway(Device);
        foreach (var settingsFile in settingsFiles)
        {
            try
            {
                // Registrations without a region are skipped, and a file with none falls through
                // to the next older file.
                var registration = persistence.Read(settingsFile).Registrations?.FirstOrDefault(r => r.Region != null);
                if (registration != null)
                {
                    return registration;
                }
            }
            catch (Exception ex)
            {
                // An unreadable or malformed file is logged and skipped rather than stopping the
                // search.
                Log.Warning("Unable to read user settings {0}: {1}", settingsFile, ex.Message);
            }
        }
        return null;
    }
}
