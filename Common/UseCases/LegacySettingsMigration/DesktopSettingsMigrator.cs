using System.Globalization;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.LegacySettingsMigration
{
    public class DesktopSettingsMigrator
    {
        private readonly IDevice _device;
        private readonly SettingsPersistenceGateway _persistence;
        private readonly ISettingsInteractor _settingsInteractor;

        public DesktopSettingsMigrator(IDevice device, SettingsPersistenceGateway persistence, ISettingsInteractor settingsInteractor)
        {
            _device = device;
            _persistence = persistence;
            _settingsInteractor = settingsInteractor;
        }

        // Earlier clients kept the same settings file in the device's application data folder.
        public void MigrateLegacySettings()
        {
            if (_persistence.Exists)
            {
                return;
            }
            var legacyPath = Path.Combine(_device.AppDataFolder, SettingsPersistenceGateway.FileName);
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
            if (settings.Locale != null)
            {
                return;
            }
            settings.Locale = CultureInfo.CurrentUICulture.Name;
            Log.Info("Settings migrated: locale set to '{0}'", settings.Locale);
            _settingsInteractor.SaveUserSettings(settings);
        }
    }
}
