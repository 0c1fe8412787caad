using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase
{
    public class SettingsPersistenceGateway
    {
        public const string FileName = "settings.json";

        public SettingsPersistenceGateway()
        {
            var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            FilePath = Path.Combine(applicationData, "WorkSpaces", FileName);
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
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var temporaryPath = FilePath + ".tmp";
            File.WriteAllText(temporaryPath, JsonConvert.SerializeObject(settings, Formatting.Indented));
            File.Move(temporaryPath, FilePath, true);
            Log.Debug("Settings saved to {0}", FilePath);
        }
    }
}
