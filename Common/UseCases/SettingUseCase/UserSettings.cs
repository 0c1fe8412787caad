/*
 * The whole persisted settings document; the property initialisers supply the defaults used when
 * no file exists.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    public class UserSettings
    {
        public string Locale { get; set; }

        /// <summary>
        /// Defaults to true, so registrations are kept unless this is set false.
        /// </summary>
        public bool SaveRegistrations { get; set; } = true;

        public List<RegistrationPersistenceDto> Registrations { get; set; } = new List<RegistrationPersistenceDto>();

        public ProxySettings ProxySettings { get; set; } = new ProxySettings();

        public bool IsWindowFullScreen { get; set; }

        public bool IsWindowFullScreenSingleMonitor { get; set; }

        public WindowPosition WindowPosition { get; set; }

        public bool IsKeySettingsDefault { get; set; } = true;

        /// <summary>
        /// Both nullable flags default to true; Json.NET keeps the initialiser when the JSON lacks
        /// the property, but an explicit null in the JSON overrides it.
        /// </summary>
        public bool? CmdToCtrlEnabled { get; set; } = true;

        public bool? RightClickShortcutEnabled { get; set; } = true;

        public bool OptionToAltEnabled { get; set; }

        public bool IsAutoLogUploadEnabled { get; set; }

        public StreamingSettings StreamingSettings { get; set; } = new StreamingSettings();

        public string LastClientVersion { get; set; }
    }
}
