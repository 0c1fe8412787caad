/*
 * Reads and writes typed settings by key within a namespace. The enum declares only
 * WorkSpacesClient.
 */
namespace WorkSpacesClient.Common.UseCases.ExternalSettingsUseCase
{
    public enum ExternalSettingsNamespace
    {
        WorkSpacesClient
    }

    public interface IExternalSettingsGateway
    {
        T ReadExternalSetting<T>(ExternalSettingsNamespace settingsNamespace, string key);

        void WriteExternalSetting<T>(ExternalSettingsNamespace settingsNamespace, string key, T data);
    }
}
