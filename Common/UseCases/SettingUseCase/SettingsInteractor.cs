using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    public class SettingsInteractor : ISettingsInteractor
    {
        private readonly SettingsPersistenceGateway _persistence;
        private UserSettings _settings;

        public SettingsInteractor(SettingsPersistenceGateway persistence)
        {
            _persistence = persistence;
        }

        public event EventHandler SettingsSaved;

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
            _settings = settings;
            _persistence.Save(settings);
            SettingsSaved?.Invoke(this, EventArgs.Empty);
        }

        public IReadOnlyList<RegistrationPersistenceDto> GetRegistrations() => Settings.Registrations;

        public Region GetCurrentRegion() => Settings.Registrations.FirstOrDefault()?.Region;

        public ProxySettings GetProxySettings() => Settings.ProxySettings;

        public WindowPosition GetWindowPosition()
        {
            throw new NotImplementedException();
        }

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
