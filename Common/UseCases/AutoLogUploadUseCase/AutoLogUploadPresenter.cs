/*
 * Shows and stores the user's automatic log upload choice. BeginUseCase fills the view with the
 * stored flag, a help page address and the device id. SetAutoLogUpload writes a new flag into the
 * user settings, the same setting LogUploadGateway checks before each upload pass.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase
{
    public class AutoLogUploadPresenter : PresenterBase<IAutoLogUploadPresenterOutput>, IAutoLogUploadPresenterInput
    {
        public const string HelpUrl = "https://help.example/workspaces/userguide/diagnostic-logging.html";

        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IDevice _device;

        public AutoLogUploadPresenter(ISettingsInteractor settingsInteractor, IDevice device)
        {
            _settingsInteractor = settingsInteractor;
            _device = device;
        }

        // The device id is what the administrator looks the uploaded logs up by.
        public override Task BeginUseCase()
        {
            Output.SetAutoLogUploadProperties(_settingsInteractor.GetUserSettings().IsAutoLogUploadEnabled, HelpUrl, _device.GetDeviceUUID());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the current settings, changes only this flag and saves the whole object back, so
        /// every other user setting keeps its stored value.
        /// </summary>
        public void SetAutoLogUpload(bool isAutoLogUploadEnabled)
        {
            var settings = _settingsInteractor.GetUserSettings();
            settings.IsAutoLogUploadEnabled = isAutoLogUploadEnabled;
            _settingsInteractor.SaveUserSettings(settings);
        }
    }
}
