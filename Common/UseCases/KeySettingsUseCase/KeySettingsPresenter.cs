/*
 * Bridges the key settings dialog and the settings interactor: BeginUseCase reads the four
 * keyboard values into a fresh KeySettings for display, and SaveSettings writes edited values back
 * into the stored user settings.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.KeySettingsUseCase
{
    public class KeySettingsPresenter : PresenterBase<IKeySettingsPresenterOutput>, IKeySettingsPresenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public KeySettingsPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            // A new object each time, so edits in the view do not touch the interactor's values
            // until SaveSettings runs.
            Output.ShowCurrentSettings(new KeySettings
            {
                CmdToCtrlEnabled = _settingsInteractor.CmdToCtrlEnabled,
                RightClickShortcutEnabled = _settingsInteractor.RightClickShortcutEnabled,
                OptionToAltEnabled = _settingsInteractor.OptionToAltEnabled,
                IsDefault = _settingsInteractor.IsKeySettingsDefault
            });
            return Task.CompletedTask;
        }

        public Task SaveSettings(KeySettings settings)
        {
            // Starts from the full stored settings and overwrites only the four keyboard fields,
            // so every other saved setting is written back as it was.
            var userSettings = _settingsInteractor.GetUserSettings();
            userSettings.CmdToCtrlEnabled = settings.CmdToCtrlEnabled;
            userSettings.RightClickShortcutEnabled = settings.RightClickShortcutEnabled;
            userSettings.OptionToAltEnabled = settings.OptionToAltEnabled;
            userSettings.IsKeySettingsDefault = settings.IsDefault;
            _settingsInteractor.SaveUserSettings(userSettings);
            return Task.CompletedTask;
        }
    }
}
