/*
 * Runs a polling loop that keeps the installed client up to date. On each pass it first stops for
 * good if the client executable is gone, disabling its own launchd daemon. Otherwise it checks the
 * update feed when the check interval has elapsed, downloads the package, validates its
 * signatures, and installs it with the system installer once the client process is not running.
 * Progress is carried in _currentState.Status: CheckAndDownloadUpdate sets ReadyToInstall only
 * after a successful download, TryInstallUpdate acts only in that state, and UpdatedInstalled ends
 * the loop after Completed. Failures are logged and emitted as metrics instead of thrown, and the
 * next pass retries.
 */
using System.Diagnostics;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.macOS.Updater.AutoUpdate;
using WorkSpacesClient.macOS.Updater.Configuration;
using WorkSpacesClient.macOS.Updater.Util;
using WorkSpacesClient.macOS.Updater.Validators;
using Path = System.IO.Path;
using CommonConstants = WorkSpacesClient.Common.Constants.Constants;

namespace WorkSpacesClient.macOS.Updater;

public class ClientAutoUpdater
{
    /// <summary>
    /// Minimum gap between feed checks. The loop wakes every INSTALLATION_CHECK_INTERVAL_SEC, so
    /// with 15 minutes here and 15 seconds there, a check happens on about one pass in 60.
    /// </summary>
    private readonly TimeSpan _updatecheckInterval         = TimeSpan.FromMinutes(Constants.UPDATE_CHECK_INTERVAL_MIN);
    private readonly TimeSpan _blockedMetricInterval       = TimeSpan.FromMinutes(15);
    /// <summary>
    /// Starting at MinValue makes the first blocked install attempt always emit its metric.
    /// </summary>
    private          DateTime _lastBlockedMetricEmission   = DateTime.MinValue;
    /// <summary>
    /// The single mutable state shared by every step; it is only touched from the sequential loop
    /// in RunUpdateWorkFlow.
    /// </summary>
    private          AutoUpdaterContext _currentState;
    private MacOSUpdaterConfiguration _updaterConfig;
    
    /// <summary>
    /// Set only when a package is freshly downloaded. PrepareForInstallation consumes and clears it
    /// to measure the download-to-install delay, and a reused local package leaves it unset.
    /// </summary>
    private DateTime? _updateDownloadTime = null;

    public ClientAutoUpdater(MacOSUpdaterConfiguration updaterConfiguration)
    {
        _updaterConfig  = updaterConfiguration;
        _currentState   = new AutoUpdaterContext();
    }

    /// <summary>
    /// Leaves the loop only through the two breaks. An exception in a pass is reported, and the
    /// pass is retried after the delay.
    /// </summary>
    public async Task RunUpdateWorkFlow()
    {
        LogStartingUpInfo(_updaterConfig.Device.LogFolder, _updaterConfig.UpdatesDirectory, _updaterConfig.Region.Name);

        while (true)
        {
            try
            {
                // Returns true whether disabling succeeded or failed, so a missing client binary
                // always ends the loop.
                if (await DisableDaemonIfMainAppIsNotPresent())
                {
                    break;
                }

                // Check Updates
                if (ShouldCheckForUpdate())
                {
                    await CheckAndDownloadUpdate();
                }

                // Install Update if we have a package
                await TryInstallUpdate();

                if (UpdatedInstalled())
                {
                    break;
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping a pass is counted as AutoUpdateFailed, with its message
                // as the Reason dimension.
                Log.Error("Exception encountered during update process: {0}", ex.Message);
                Metric.Emit(Operation.Auto, 
                            MetricName.AutoUpdateFailed, 
                            1, 
                            new KeyValuePair<Dimension, string>(Dimension.Reason, ex.Message));
            }

           
            // Runs after every pass, failed ones included, so repeated errors cannot spin the loop
            // without pause.
            await Task.Delay(TimeSpan.FromSeconds(Constants.INSTALLATION_CHECK_INTERVAL_SEC));
        }
    }

    private async Task<bool> DisableDaemonIfMainAppIsNotPresent()
    {
        try
        {
            // Presence is judged by the executable inside the app bundle, not by the bundle
            // folder.
            if (File.Exists(Constants.WORKSPACES_APP_PATH))
            {
                return false;
            }

            Log.Info("WorkSpaces does not exist. Disabling the daemon");

            // A nonzero exit code and a thrown exception both end up in
            // HandleDisableDaemonFailure, through different routes.
            HandleDisableDaemonResult(await DisabeUpdaterDaemon());
        }
        catch (Exception ex)
        {
            HandleDisableDaemonFailure(ex.Message);
        }
        return true;
    }

    private async Task<CommandResult> DisabeUpdaterDaemon()
    {
        Log.Info("Disabling updater daemon");
        // Targets the system-domain launchd service, so the daemon stays disabled for later boots.
        var arguments = $" disable {Constants.WS_UPDATER_DAEMON_DOMAIN}";

        var result = await ProcessLauncher.RunCommand("/bin/launchctl", arguments, 300);
        Log.Info("Disable updater output:");
        Log.Info(result.ProcessOutput);

        return result;
    }

    private void HandleDisableDaemonResult(CommandResult result)
    {
        if (result.ExitCode == 0)
        {
            Log.Info("Updater disabled");
            Metric.Emit(Operation.DisableAutoUpdate, MetricResult.Success);
        }
        else
        {
            // The reason recorded is just the exit code, e.g. "Exit code: 5".
            HandleDisableDaemonFailure($"Exit code: {result.ExitCode}");
        }
    }

    private void HandleDisableDaemonFailure(string reason)
    {
        Log.Error("Disabling updater failed with : " + reason);
        
        Metric.Emit(Operation.DisableAutoUpdate, 
                   MetricName.DisableAutoUpdateFail, 
                   1, 
                   new KeyValuePair<Dimension, string>(Dimension.Reason,reason));
    }

    /// <summary>
    /// Checks if update needs to be done
    /// </summary>
    private bool ShouldCheckForUpdate()
    {
        // LastCheckTime is updated before the check actually runs, so a failed check still waits a
        // full interval before the next try.
        if ((DateTime.UtcNow - _currentState.LastCheckTime) >= _updatecheckInterval)
        {
            _currentState.LastCheckTime = DateTime.UtcNow;
            return true;
        }

        return false;
    }

    private async Task CheckAndDownloadUpdate()
    {
        try
        {
            // If no update is available the status stays CheckingForUpdate, which TryInstallUpdate
            // ignores.
            _currentState.Status = UpdateStatus.CheckingForUpdate;
            if (CheckIfUpdateIsAvailable())
            {
                _currentState.Status = UpdateStatus.Downloading;

                Log.Info("Downloading update version: " + _currentState.UpdateInformation.UpdateVersion);
                 
                if (await DownloadUpdate())
                {
                    Log.Info("Update package ready at " + _currentState.UpdateInformation.DestinationPath);
                    _currentState.Status = UpdateStatus.ReadyToInstall;
                }
                else
                {
                    Log.Error("Failed to download update package");
                    // Failed is not terminal: the next due check resets the status and tries
                    // again.
                    _currentState.Status = UpdateStatus.Failed;
                   
                }
            }
        }
        catch (Exception ex)
        {
            _currentState.Status = UpdateStatus.Failed;
            Log.Error("Failed to check or download update: " + ex.Message);
            Metric.Emit(Operation.Auto, MetricResult.Failure);
        }
    }

    private bool CheckIfUpdateIsAvailable()
    {
        Log.Debug("Checking for updates...");
        Metric.Emit(Operation.Auto, MetricName.CheckUpdates);
        try
        {
            // The custom override is checked before the default feed. If the per-organization
            // appcast answers successfully, the default feed is not consulted at all and no update
            // is offered.
            if(CheckIfCustomUpdateURLExists(_updaterConfig.Device.GetCustomUpdateUrl(_updaterConfig.Region),
                _updaterConfig.Region.Realm,
                _updaterConfig.Region.EndpointRegion,
                _updaterConfig.CurrentRegistration?.OrgName,
                _updaterConfig.Device.Platform,
                _updaterConfig.CustomAppcastName) is CommonConstants.CustomOverride.OverideStatus.OverideExists)
            {
                Log.Info("Override exists");
                Metric.Emit(Operation.Auto, MetricResult.Success);
                Metric.Emit(Operation.Auto, MetricName.CheckUpdatesOverrideExists);
                // An empty, not-available entry replaces any earlier one, so later reads of
                // UpdateInformation see no stale package.
                _currentState.UpdateInformation = new UpdateInformation(false, "", "", "", "") { UpdateAvailable = false };
                return false;
            }
            var updateUrl = RefreshFeedURL(_updaterConfig.Device.GetUpdateUrl(_updaterConfig.Region), _updaterConfig.Region.Realm,
                _updaterConfig.Region.EndpointRegion,
                _updaterConfig.Device.Platform.ToLowerInvariant(),
                _updaterConfig.AppCastFileName);

            // The feed is compared against this updater's own version, ApplicationVersion.VERSION.
            _currentState.UpdateInformation = DownloadManager.CheckForUpdates(new Uri(updateUrl), ApplicationVersion.VERSION, 0);
            Metric.Emit(Operation.Auto, MetricResult.Success);

            // Any exception, including one escaping CheckIfCustomUpdateURLExists, is reported here
            // as "no update".
            return _currentState.UpdateInformation.UpdateAvailable;
        }
        catch (Exception ex)
        {
            Log.Error("Failed to check for updates: " + ex.Message);
            Metric.Emit(Operation.Auto, MetricResult.Failure);
            return false;
        }
    }

    private CommonConstants.CustomOverride.OverideStatus CheckIfCustomUpdateURLExists(string? customUpdateEndpoint,
                                                                        string? realm,
                                                                        string? endPointRegion,
                                                                        string? orgName,
                                                                        string? platform,
                                                                        string? customAppcastName)
    {
        var status = CommonConstants.CustomOverride.OverideStatus.NoOverideCase;

        // Any missing piece means no override, including a null OrgName when there is no current
        // registration.
        if (customUpdateEndpoint is null || orgName is null || realm is null || endPointRegion is null || platform is null || customAppcastName is null)
        {
            return status;
        }

        // Example: endpoint "E", realm "r", region "x", org "o", platform "Mac", name "a.xml"
        // gives "E/r/x/o/mac/a.xml".
        var customAppcastURL = $"{customUpdateEndpoint}/{realm}/{endPointRegion}/{orgName}/{platform.ToLowerInvariant()}/{customAppcastName}";

        try
        {
            using (var client = new HttpClient())
            {
                // Blocks synchronously on the request. Only a success status code counts as an
                // override, so a 404 or another error status falls back to the default feed.
                var response = client.GetAsync(customAppcastURL).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    status = CommonConstants.CustomOverride.OverideStatus.OverideExists;
                }
            }
        }
        catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
        {
            // Only network errors and timeouts are absorbed here. Other exceptions propagate to
            // CheckIfUpdateIsAvailable.
            Log.Debug("Network exception occured while checking for Update {0}", ex.Message);
            Metric.Emit(Operation.Auto, MetricName.CheckUpdatesNetworkFail, 1, new KeyValuePair<Dimension, string>(Dimension.Reason, ex.Message));
        }

        Log.Debug("Check for Custom udate URL {0} returned {1}",customAppcastURL, status.ToString());
        return status;
    }


    private string RefreshFeedURL(string updateUrl, string realm, string region, string platform, string appcastFileName)
    {
        Log.Info("Fetching Appcast url");

        // Nothing is inserted after updateUrl. For example, base "B/", realm "r", region "x",
        // platform "mac" and "Updates.xml" give "B/r/x/mac/Updates.xml", so the base must end with
        // a slash.
        var updateUrlWithPath = $"{updateUrl}{realm}/{region}/{platform}/{appcastFileName}";
        
        Log.Debug("Appcast URL: {0}", updateUrlWithPath);

        return updateUrlWithPath;

    }

    private async Task<bool> DownloadUpdate()
    {
        try
        {
            UpdateInformation info = _currentState.UpdateInformation;
            // The per-version folder is the same one that CleanUpdatesDir later empties in
            // TryInstallUpdate.
            var updateDir = Path.Combine(_updaterConfig.UpdatesDirectory, info.UpdateVersion);
            // Written onto the shared UpdateInformation so that installation later reads the same
            // path.
            info.DestinationPath = Path.Combine(updateDir, _updaterConfig.InstallerName);

            // A package left from an earlier pass is reused only if it passes both signature
            // checks.
            if (File.Exists(info.DestinationPath))
            {
                Metric.Emit(Operation.AutoDownload, MetricName.PkgAlreadyExists);
                if (await ValidateUpdate(info))
                {
                    Log.Info("Skipping download as the file exists locally");
                    return true;
                }
                else
                {
                    // Empties the version folder before downloading again.
                    CleanUpdatesDir(updateDir);
                    Log.Info("Local file is not valid");
                }
                
            }

            // A fresh download is not validated here; TryInstallUpdate validates it before
            // installing.
            DownloadManager.DownloadUpdate(info.DownloadUrl, info.UpdateVersion, info.DestinationPath);
            _updateDownloadTime = DateTime.UtcNow;
            Metric.Emit(Operation.AutoDownload, MetricResult.Success);

            Log.Info("Download completed for {0}", info.UpdateVersion);
            return true;
        }
        catch (Exception ex)
        {
            Log.Error("Failure while downloading update, version={0} due to: {1}",
                      _currentState.UpdateInformation.UpdateVersion,
                      ex.Message);

            Metric.Emit(Operation.AutoDownload, 
                        MetricName.PkgDownloadFail, 
                        1, 
                        new KeyValuePair<Dimension, string>(Dimension.Reason, ex.Message));
            return false;
        }
    }

    /// <summary>
    /// Runs the DSA signature check, then the package certificate check. The first validator that
    /// throws makes the result false, with a metric naming which check failed.
    /// </summary>
    private async Task<bool> ValidateUpdate(UpdateInformation updateInformation)
    {
        IInstallerValidator validator = new DsaSignatureValidator(updateInformation.DsaSignature);
        IInstallerValidator pkgValidator = new PkgCertificateValidator(Constants.CERT_NAME);
        Log.Info("Validation started: version='{0}', localFile='{1}'", updateInformation.UpdateVersion, updateInformation.DestinationPath);

        try
        {
            await validator.Validate(updateInformation.DestinationPath);
        }
        catch(Exception ex)
        {
            Log.Error("DSA signature validation failed: version='{0}' due to {1}", updateInformation.UpdateVersion, ex.Message);

            Metric.Emit(Operation.AutoVerify, 
                        MetricName.DsaValidateFail, 
                        1, 
                        new KeyValuePair<Dimension, string>(Dimension.Reason, ex.Message));
            return false;
        }

        try
        {
            
            await pkgValidator.Validate(updateInformation.DestinationPath);
        }
        catch(Exception ex)
        {
            Log.Error("PKG certifcate validation failed: version='{0}' due to {1}", updateInformation.UpdateVersion, ex.Message);

            Metric.Emit(Operation.AutoVerify, 
                        MetricName.CertValidateFail, 
                        1, 
                        new KeyValuePair<Dimension, string>(Dimension.Reason, ex.Message));
            return false;
        }

        Metric.Emit(Operation.AutoVerify, MetricResult.Success);
        Log.Info("Validation completed: version='{0}'", updateInformation.UpdateVersion);

        return true;
    }

    /// <summary>
    /// Installs update if updater is ready and it is not in use
    /// </summary>
    private async Task TryInstallUpdate()
    {
        // Every other status (checking, failed, completed and so on) is a no-op.
        if (_currentState.Status != UpdateStatus.ReadyToInstall) 
        {
             return; 
        }
        

        try
        {
            // The status stays ReadyToInstall, so the next pass, about 15 seconds later, tries
            // again.
            if (IsInstallationBlocked())
            {
                // Throttles the log and metric to once per _blockedMetricInterval, while the
                // install is still retried every pass.
                if (ShouldEmitBlockedMetric())
                {
                    Log.Info("Installation blocked as user is using workspaces");
                    Metric.Emit(Operation.AutoInstall, MetricName.BlockedByClient);
                }
                return;
            }

            // Validating again right before installing also covers freshly downloaded packages,
            // which were not validated at download time.
            if(!await ValidateUpdate(_currentState.UpdateInformation))
            {
                _currentState.Status = UpdateStatus.Failed;
                Log.Error("Not installing as the local file is not valid");
                return;
            }

            await InstallUpdate();
        }
        catch (Exception ex)
        {

            _currentState.Status = UpdateStatus.Failed;
            Log.Error("Failed to install update : " + ex.Message);
           

        }
        finally
        {

            // Cleanup runs after Completed or Failed. The blocked early return keeps
            // ReadyToInstall, so the package stays for the next attempt.
            if (_currentState.Status != UpdateStatus.ReadyToInstall)
            {
                CleanUpdatesDir(Path.Combine(_updaterConfig.UpdatesDirectory, _currentState.UpdateInformation.UpdateVersion));
            }
        }
           
    }

    private bool IsInstallationBlocked()
    {
        try
        {
            // Any running process with the configured name blocks installation. If the lookup
            // itself fails, installation is not blocked.
            return Process.GetProcessesByName(_updaterConfig.ClientProcessName).Length > 0;
        }
        catch (Exception ex)
        {
            Log.Error("Error checking if process {0} is running: {1}", 
                      _updaterConfig.ClientProcessName, 
                      ex.Message);
            return false;
        }
    }
    private bool ShouldEmitBlockedMetric()
    {
        if ((DateTime.UtcNow - _lastBlockedMetricEmission) >= _blockedMetricInterval)
        {
            _lastBlockedMetricEmission = DateTime.UtcNow;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Actual installation
    /// </summary>
    private async Task<bool> InstallUpdate()
    {
        // Read before the try block so that the path stays fixed for this attempt.
        var installerPkgPath = _currentState.UpdateInformation.DestinationPath;

        try
        {
            PrepareForInstallation();
            
            var result = await ExecuteInstaller(installerPkgPath);
            
            // HandleInstallationResult sets Completed or Failed on the shared state.
            // TryInstallUpdate does not use the returned bool.
            return HandleInstallationResult(result);
        }
        catch (Exception ex)
        {
            // Exceptions from PrepareForInstallation, such as failing to write the flag file, or
            // from launching the installer are recorded as installation failures.
            HandleInstallationFailure(ex.Message);
            return false;
        }
    }

    private void PrepareForInstallation()
    {
        if (_updateDownloadTime.HasValue)
        {
           
            var downloadToInstallTime = DateTime.UtcNow - _updateDownloadTime.Value;
            
            // The delay is reported in seconds, as a float.
            Metric.Emit(Operation.AutoInstall, MetricName.AutoDownloadInstallTime, (float)downloadToInstallTime.TotalSeconds);

            _updateDownloadTime = null;
        }
        _currentState.Status = UpdateStatus.Installing;

        // The flag file is written before the installer starts and is not removed here.
        File.WriteAllText(Constants.WS_UPDATER_NO_UNLOAD_FLAG_FILE, "true");
    }


    private async Task<CommandResult> ExecuteInstaller(string installerPkgPath)
    {
        Log.Info("Starting installation of " + installerPkgPath);

        var arguments = BuildInstallCommandArgs(installerPkgPath);
        
        int timeOutMs = Constants.INSTALLATION_TIMEOUT_MS;

        // Waits for the system installer to finish or hit the timeout; only its exit code decides
        // the outcome.
        var result = await ProcessLauncher.RunCommand("/usr/sbin/installer", arguments, timeOutMs);

        Log.Info("Installer output:");
        Log.Info(result.ProcessOutput);

        return result;
    }

    private string BuildInstallCommandArgs(string installerPkgPath)
    {
        // The path is quoted and escaped so that spaces or quotes in it stay one argument;
        // "-target /" installs to the boot volume.
        return $"-pkg \"{EscapeCommand(installerPkgPath)}\" -target / -verbose -dumplog";
    }

    private bool HandleInstallationResult(CommandResult result)
    {
        if (result.ExitCode == 0)
        {
            HandleSuccessfulInstallation();
            return true;
        }
        else
        {
            var failureReason = $"Exit code: {result.ExitCode}";
            HandleInstallationFailure(failureReason);
            return false;
        }
    }

    private void HandleSuccessfulInstallation()
    {
        Log.Info("Update installed successfully");
        _currentState.Status = UpdateStatus.Completed;
  
        Metric.Emit(Operation.AutoInstall, MetricResult.Success);
    }


    private void HandleInstallationFailure(string reason)
    {
        _currentState.Status = UpdateStatus.Failed;
        Log.Error("Installation failed with " + reason);
        
        Metric.Emit(Operation.Auto,
                    MetricName.AutoInstallFail,
                    1,
                    new KeyValuePair<Dimension, string>(Dimension.Reason, reason));

        
    }

    #region Static Methods
    // Escape command line arguments
    private static string EscapeCommand(string command)
    {
        // Backslashes are doubled first so that the ones added before quotes are not doubled too.
        // For example, a"b\c becomes a\"b\\c.
        return command.Replace(@"\", @"\\").Replace("\"", "\\\"");
    }

    /// <summary>
    /// Cleans up the updates folder so that nothing remains if there is a new client installed/pushed or a fresh install happens
    /// </summary>
    private static void CleanUpdatesDir(string updateDirectory)
    {
        try
        {
            // Only the folder's contents are removed; the folder itself stays. A file that can't
            // be deleted is logged and skipped.
            foreach (var file in Directory.GetFiles(updateDirectory))
            {
                try
                {
                    File.Delete(file);
                }
                catch (UnauthorizedAccessException)
                {
                    Log.Warning("Unable to delete file (access denied): {0}", file);
                }
                catch (IOException)
                {
                    Log.Warning("Unable to delete file (in use): {0}", file);
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to delete file {0}: {1}", file, ex.Message);
                }
            }

            foreach (var dir in Directory.GetDirectories(updateDirectory))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (DirectoryNotFoundException)
                {
                    
                    // A subfolder that disappeared in the meantime needs no handling.
                    continue;
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to clean up directory {0}", ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            // Reached when the folder itself can't be listed, for example when it does not exist.
            Log.Error("Unable to get directory {0}", ex.Message);
        }
    }

    private bool UpdatedInstalled()
    {
        // Ends the loop only when the install completed and the installed version string differs
        // from this updater's own version string.
        return _currentState.Status == UpdateStatus.Completed
            && _currentState.UpdateInformation.UpdateVersion != ApplicationVersion.VERSION.ToString();
    }
    #endregion

    private static void LogStartingUpInfo(string updaterLogsPath, string updaterWorkingPath, string region)
    {
        Log.Debug("Logs Directory:::: {0}",updaterLogsPath);
        Log.Debug("Updates Directory: {0}",updaterWorkingPath);
        Log.Debug("Updater Version::: {0}",ApplicationVersion.VERSION.ToString());
        Log.Debug("CLR Version::::::: {0}", Environment.Version.ToString());
        Log.Debug("Region:::::::::::: {0}", region);
    }
}
