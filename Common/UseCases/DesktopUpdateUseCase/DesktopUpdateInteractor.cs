/*
 * Builds an update feed URL from the current region and hands it to the update worker only when it
 * has changed. It also decides once per instance whether this launch follows a version change.
 * IsClientUpdated compares the stored last version with the running one, saves the new version,
 * and caches the answer, so later calls neither read nor save the settings again.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    // Sparkle finds and installs updates from the appcast of the registration's region; after the client was updated,
    // the sign-in pages show a banner with the new version for that launch.
    public class DesktopUpdateInteractor : IDesktopUpdateInteractor
    {
        private readonly IDesktopUpdateWorker _updateWorker;
        private readonly IDesktopUpdateInfoWorker _updateInfoWorker;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IDevice _device;
        /// <summary>
        /// Last URL given to the worker. It is null until a check gets past the early return, so
        /// that first call always refreshes.
        /// </summary>
        private string _feedUrl;
        private bool? _clientUpdated;

        public DesktopUpdateInteractor(IDesktopUpdateWorker updateWorker, IDesktopUpdateInfoWorker updateInfoWorker,
            ISettingsInteractor settingsInteractor, IDevice device)
        {
            _updateWorker = updateWorker;
            _updateInfoWorker = updateInfoWorker;
            _settingsInteractor = settingsInteractor;
            _device = device;
        }

        public void CheckForUpdates()
        {
            var region = _settingsInteractor.GetCurrentRegion();
            var updateUrl = region == null ? null : _device.GetUpdateUrl(region);
            // Without a region, or without an update URL for it, nothing is checked and _feedUrl
            // keeps its value.
            if (string.IsNullOrEmpty(updateUrl))
            {
                return;
            }

            // Nothing is inserted between the base URL and the realm. With realm R, endpoint
            // region E and platform "Mac", the result is updateUrl + "R/E/mac/" + the appcast file
            // name.
            var feedUrl = $"{updateUrl}{region.Realm}/{region.EndpointRegion}/{_device.Platform.ToLowerInvariant()}/"
                + _updateInfoWorker.GetAppcastFileName(region.EndpointRegion);
            // Repeated calls for an unchanged region skip the worker.
            if (feedUrl == _feedUrl)
            {
                return;
            }
            _feedUrl = feedUrl;
            Log.Info("Checking for updates at {0}", feedUrl);
            _updateWorker.RefreshFeedURL(feedUrl);
        }

        // True for the launch in which a new version runs for the first time (not after a first install).
        public bool IsClientUpdated()
        {
            if (_clientUpdated == null)
            {
                var settings = _settingsInteractor.GetUserSettings();
                var version = _device.ProductVersion;
                // A null last version counts as not updated. For example, stored 1.0 and running
                // 1.1 give true, while stored null gives false but still saves 1.1.
                _clientUpdated = settings.LastClientVersion != null && settings.LastClientVersion != version;
                // Saves only when the versions differ, so equal versions write nothing.
                if (settings.LastClientVersion != version)
                {
                    Log.Info("Client version {0}, last launched {1}", version, settings.LastClientVersion ?? "never");
                    settings.LastClientVersion = version;
                    _settingsInteractor.SaveUserSettings(settings);
                }
            }
            return _clientUpdated.Value;
        }
    }
}
