/*
 * Declares the settings access used across the client: window and keyboard flags, user settings,
 * saved registrations, current region, proxy settings and window position.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    public interface ISettingsInteractor
    {
        bool IsWindowFullScreen { get; }

        bool IsWindowFullScreenSingleMonitor { get; }

        bool IsKeySettingsDefault { get; }

        /// <summary>
        /// Nullable, unlike OptionToAltEnabled, so a missing value can be told apart from false;
        /// RightClickShortcutEnabled works the same way.
        /// </summary>
        bool? CmdToCtrlEnabled { get; }

        bool? RightClickShortcutEnabled { get; }

        bool OptionToAltEnabled { get; }

        UserSettings GetUserSettings();

        void SaveUserSettings(UserSettings settings);

        /// <summary>
        /// Returns a read-only list; the presenters here take its first entry as the current
        /// registration.
        /// </summary>
        IReadOnlyList<RegistrationPersistenceDto> GetRegistrations();

        void SaveRegistration(RegistrationPersistenceDto registration);

        void RemoveRegistration(string registrationCode);

        void SaveSaveRegistrations(bool saveRegistrations);

        Region GetCurrentRegion();

        ProxySettings GetProxySettings();

        WindowPosition GetWindowPosition();

        void SaveIsWindowFullScreen(bool isWindowFullScreen);

        void SaveIsWindowFullScreenSingleMonitor(bool isWindowFullScreenSingleMonitor);
    }
}
