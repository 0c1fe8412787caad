namespace WorkSpacesClient.macOS.Updater.Validators;

// Validate throws when the installer package must not be installed.
public interface IInstallerValidator
{
    /// <summary>
    /// Completing without an exception is the only pass result.
    /// </summary>
    Task Validate(string installerPath);
}
