/*
 * Two migrations of stored settings, both saved through the settings interactor:
 * MigrateLegacySettings copies an older settings file into the current store only when the current
 * store has nothing yet, and MigrateSettings fills a missing locale on settings already loaded.
 */
using System.Globalization;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.LegacySettingsMigration
{
    public class DesktopSettingsMigrator
    {
        private readonly SettingsPersistenceGateway _persistence;
        private readonly ISettingsInteractor _settingsInteractor;

        public DesktopSettingsMigrator(SettingsPersistenceGateway persistence, ISettingsInteractor settingsInteractor)
        {
            _persistence = persistence;
            _settingsInteractor = settingsInteractor;
        }

        // Earlier builds kept the same settings in WorkSpaces/settings.json under the user's application data folder.
        public void MigrateLegacySettings()
        {
            // An existing current file always wins; the legacy file is considered only while the
            // current store is absent.
            if (_persistence.Exists)
            {
                return;
            }
            // DoNotVerify returns the path even if the folder does not exist, leaving File.Exists
            // to decide whether there is anything to migrate.
            var legacyPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                Environment.SpecialFolderOption.DoNotVerify), "WorkSpaces", "settings.json");
            if (!File.Exists(legacyPath))
            {
                return;
            }
            Log.Info("Migrating legacy settings from {0} to {1}", legacyPath, _persistence.FilePath);
            _settingsInteractor.SaveUserSettings(_persistence.Read(legacyPath));
        }

        // Settings written before the language choice existed take the system's language.
        public void MigrateSettings(UserSettings settings)
        {
            // Only a null locale is filled; any stored value is kept and nothing is saved.
            if (settings.Locale != null)
            {
                return;
            }
            // Takes the culture name of the current UI language, for example en-US, and saves the
            // whole settings object with it.
            settings.Locale = CultureInfo.CurrentUICulture.Name;
            Log.Info("Settings migrated: locale set to '{0}'", settings.Locale);
            _settingsInteractor.SaveUserSettings(settings);
        }
    }
}
