using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.KeySettingsUseCase
{
    public class KeySettingsPresenter : PresenterBase<IKeySettingsPresenterOutput>, IKeySettingsPresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public Task SaveSettings(KeySettings settings)
        {
            throw new NotImplementedException();
        }
    }
}
