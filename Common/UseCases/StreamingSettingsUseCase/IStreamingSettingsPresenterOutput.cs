/*
 * What the streaming settings view offers its presenter: showing settings, setting a help link,
 * and closing.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public interface IStreamingSettingsPresenterOutput : IPresenterOutputBase
    {
        void ShowCurrentSettings(StreamingSettings settings);

        void SetHelpUrl(string helpUrl);

        void Close();

        void CloseWindow();
    }
}
