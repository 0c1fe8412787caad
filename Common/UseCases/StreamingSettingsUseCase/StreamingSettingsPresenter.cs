using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public class StreamingSettingsPresenter : PresenterBase<IStreamingSettingsPresenterOutput>, IStreamingSettingsPresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public Task SaveSettings(StreamingSettings settings)
        {
            throw new NotImplementedException();
        }
    }
}
