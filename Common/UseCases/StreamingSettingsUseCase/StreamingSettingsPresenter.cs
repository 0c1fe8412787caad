/*
 * Shows and saves the high-DPI streaming choice. BeginUseCase gives the view the help link and a
 * copy of the stored settings, or defaults when none are stored. Because the view gets a copy, its
 * edits change nothing stored until SaveSettings writes them into the user settings.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public class StreamingSettingsPresenter : PresenterBase<IStreamingSettingsPresenterOutput>, IStreamingSettingsPresenterInput
    {
        public const string HelpUrl = "https://help.example/workspaces/userguide/high-dpi-displays.html";

        private readonly ISettingsInteractor _settingsInteractor;

        public StreamingSettingsPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            Output.SetHelpUrl(HelpUrl);
            Output.ShowCurrentSettings((_settingsInteractor.GetUserSettings().StreamingSettings ?? new StreamingSettings()).DeepClone());
            return Task.CompletedTask;
        }

        // Sessions started afterwards stream with the new scaling.
        public Task SaveSettings(StreamingSettings settings)
        {
            var userSettings = _settingsInteractor.GetUserSettings();
            // The passed object is stored as it is, not cloned.
            userSettings.StreamingSettings = settings;
            _settingsInteractor.SaveUserSettings(userSettings);
            return Task.CompletedTask;
        }
    }
}
