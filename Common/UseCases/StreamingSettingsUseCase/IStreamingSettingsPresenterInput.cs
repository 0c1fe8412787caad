/*
 * Input side of the streaming settings screen: saves the settings the user chose.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public interface IStreamingSettingsPresenterInput : IPresenterInputBase
    {
        Task SaveSettings(StreamingSettings settings);
    }
}
