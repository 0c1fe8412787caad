/*
 * View contract for the key settings dialog: it shows settings, reports whether they changed, and
 * closes.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.KeySettingsUseCase
{
    public interface IKeySettingsPresenterOutput : IPresenterOutputBase
    {
        bool IsChanged { get; }

        void ShowCurrentSettings(KeySettings settings);

        void Close();

        void CloseWindow();
    }
}
