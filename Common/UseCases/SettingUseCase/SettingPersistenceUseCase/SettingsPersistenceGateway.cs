/*
 * Loads and saves UserSettings as indented JSON in UserSettings.json under the device's app-data
 * folder, falling back to defaults when the file is missing or holds JSON null.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase
{
    public class SettingsPersistenceGateway
    {
        public SettingsPersistenceGateway(IDevice device)
        {
            FilePath = Path.Combine(device.AppDataFolder, "UserSettings.json");
        }

        public string FilePath { get; }

        public bool Exists => File.Exists(FilePath);

        public UserSettings Load()
        {
            return Exists ? Read(FilePath) : new UserSettings();
        }

        public UserSettings Read(string path)
        {
            return JsonConvert.DeserializeObject<UserSettings>(File.ReadAllText(path)) ?? new UserSettings();
        }

        public void Save(UserSettings settings)
        {
            // Creates the folder first, so the first save on a new device succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Writing to a .tmp file and then moving it over the target with overwrite means a
            // failed write leaves the previous settings file intact.
            var temporaryPath = FilePath + ".tmp";
            File.WriteAllText(temporaryPath, JsonConvert.SerializeObject(settings, Formatting.Indented));
            File.Move(temporaryPath, FilePath, true);
            Log.Debug("Settings saved to {0}", FilePath);
        }
    }
}
