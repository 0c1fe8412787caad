/*
 * Mutable state of one update run: the current step, when updates were last checked (MinValue
 * until the first check) and the update that was found.
 */
namespace WorkSpacesClient.macOS.Updater.AutoUpdate;

public enum UpdateStatus
{
    CheckingForUpdate,
    Downloading,
    ReadyToInstall,
    Installing,
    Completed,
    Failed
}

public class AutoUpdaterContext
{
    public UpdateStatus Status { get; set; }

    public DateTime LastCheckTime { get; set; } = DateTime.MinValue;

    public UpdateInformation UpdateInformation { get; set; }
}
