namespace WorkSpacesClient.macOS.Updater.Infrastructure;

// The daemon runs as root: its data and logs live in the machine-wide application support folder.
public class macOSUpdaterDevice : macOSDevice
{
    /// <summary>
    /// UpdatesDirectory is this folder plus "updates", e.g.
    /// ".../WorkSpacesClientUpdaterService/updates".
    /// </summary>
    public override string AppDataFolder => Constants.MAC_UPDATER_APPLICATION_SUPPORT_DIR;
}
