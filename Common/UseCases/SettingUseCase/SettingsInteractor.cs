/*
 * Holds the user settings for the settings use case: loads them once from the persistence gateway,
 * serves later reads from memory, and on each change writes the whole object back and raises
 * SettingsSaved. While SaveRegistrations is on, registrations live in the persisted list with the
 * current one first. While it is off, a single registration is held in memory, and switching the
 * flag moves that registration between the two places.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    public class SettingsInteractor : ISettingsInteractor
    {
        private readonly SettingsPersistenceGateway _persistence;
        private const int DefaultWindowWidth = 1280;
        private const int DefaultWindowHeight = 800;
        /// <summary>
        /// Null until Settings is first read; after that, every getter reads this object and every
        /// setter changes it in place.
        /// </summary>
        private UserSettings _settings;
        private RegistrationPersistenceDto _unsavedRegistration;

        public SettingsInteractor(SettingsPersistenceGateway persistence)
        {
            _persistence = persistence;
        }

        public event EventHandler SettingsSaved;

        /// <summary>
        /// Only the first access reads from disk, and later reads never reload; only
        /// SaveUserSettings replaces the cached object.
        /// </summary>
        private UserSettings Settings => _settings ??= _persistence.Load();

        public bool IsWindowFullScreen => Settings.IsWindowFullScreen;

        public bool IsWindowFullScreenSingleMonitor => Settings.IsWindowFullScreenSingleMonitor;

        public bool IsKeySettingsDefault => Settings.IsKeySettingsDefault;

        public bool? CmdToCtrlEnabled => Settings.CmdToCtrlEnabled;

        public bool? RightClickShortcutEnabled => Settings.RightClickShortcutEnabled;

        public bool OptionToAltEnabled => Settings.OptionToAltEnabled;

        public UserSettings GetUserSettings() => Settings;

        public void SaveUserSettings(UserSettings settings)
        {
            // The cache takes the new object before the write, so if Save throws, memory still
            // holds it and SettingsSaved is not raised.
            _settings = settings;
            _persistence.Save(settings);
            SettingsSaved?.Invoke(this, EventArgs.Empty);
        }

        // The first registration is the current one. With saving turned off it is kept in memory only.
        public IReadOnlyList<RegistrationPersistenceDto> GetRegistrations()
        {
            return Settings.SaveRegistrations ? Settings.Registrations
                : _unsavedRegistration == null ? Array.Empty<RegistrationPersistenceDto>() : new[] { _unsavedRegistration };
        }

        public void SaveRegistration(RegistrationPersistenceDto registration)
        {
            // With saving off, nothing is written and no event is raised; a second call just
            // replaces the held registration.
            if (!Settings.SaveRegistrations)
            {
                _unsavedRegistration = registration;
                return;
            }
            // Removing the same code first keeps codes unique and moves a re-saved entry to the
            // front: with [A, B], saving B gives [B, A].
            Settings.Registrations.RemoveAll(r => r.RegistrationCode == registration.RegistrationCode);
            Settings.Registrations.Insert(0, registration);
            SaveUserSettings(Settings);
        }

        public void RemoveRegistration(string registrationCode)
        {
            // Both places are cleared, and the settings are written and the event raised even when
            // no registration had this code.
            if (_unsavedRegistration?.RegistrationCode == registrationCode)
            {
                _unsavedRegistration = null;
            }
            Settings.Registrations.RemoveAll(r => r.RegistrationCode == registrationCode);
            SaveUserSettings(Settings);
        }

        public void SaveSaveRegistrations(bool saveRegistrations)
        {
            // Turning saving off keeps only the first registration, in memory, and persists an
            // empty list; turning it back on restores just that one. For example, [A, B] turned
            // off holds A and saves [], and turned on again saves [A].
            if (!saveRegistrations)
            {
                _unsavedRegistration = Settings.Registrations.FirstOrDefault();
                Settings.Registrations.Clear();
            }
            else if (_unsavedRegistration != null)
            {
                Settings.Registrations.Insert(0, _unsavedRegistration);
                _unsavedRegistration = null;
            }
            Settings.SaveRegistrations = saveRegistrations;
            SaveUserSettings(Settings);
        }

        /// <summary>
        /// Null when there is no registration at all.
        /// </summary>
        public Region GetCurrentRegion() => GetRegistrations().FirstOrDefault()?.Region;

        public ProxySettings GetProxySettings() => Settings.ProxySettings;

        // A first session window takes the default size in the primary screen's corner.
        public WindowPosition GetWindowPosition() =>
            Settings.WindowPosition ?? new WindowPosition(new System.Drawing.Rectangle(0, 0, DefaultWindowWidth, DefaultWindowHeight), false);

        public void SaveIsWindowFullScreen(bool isWindowFullScreen)
        {
            Settings.IsWindowFullScreen = isWindowFullScreen;
            SaveUserSettings(Settings);
        }

        public void SaveIsWindowFullScreenSingleMonitor(bool isWindowFullScreenSingleMonitor)
        {
            Settings.IsWindowFullScreenSingleMonitor = isWindowFullScreenSingleMonitor;
            SaveUserSettings(Settings);
        }
    }
}
