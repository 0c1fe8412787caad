/*
 * Input contract for the key settings dialog, which hands edited settings back for saving.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.KeySettingsUseCase
{
    public interface IKeySettingsPresenterInput : IPresenterInputBase
    {
        Task SaveSettings(KeySettings settings);
    }
}
