using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    public interface IRegistrationPresenterInput : IPresenterInputBase
    {
        Task PopulateRegistrationCodeList();

        Task SubmitRegistration(string registrationCode);
    }

    public interface IRegistrationPresenterOutput : IPresenterOutputBase
    {
        void SetRegistrationList(IEnumerable<RegistrationPersistenceDto> cachedRegistrationCodes);

        void SetWsAssets(PlatformWsAssetsDto platformAssets, ClientBrandingDto cobrandingDto);

        Task RegisterWithRegCodeAsync(string regCode);

        void RefreshRegistrationList();

        void LanguageChanged(object sender, EventArgs args);

        void ShowErrorWithRetry(string message);

        void ShowErrorWithoutRetry(string message);
    }

    public interface IRegistrationRouter
    {
        void NavigateToBeginPresessionUseCase(bool newSession, StartUpConfigDto startUpConfigDto);
    }

    public class RegistrationPresenter : PresenterBase<IRegistrationPresenterOutput>, IRegistrationPresenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public RegistrationPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public StartUpConfigDto StartUpConfigDto { get; set; }

        public override async Task BeginUseCase()
        {
            // Branding belongs to a registration: the page starts with the default assets.
            Output.SetWsAssets(null, null);
            await PopulateRegistrationCodeList().ConfigureAwait(true);
            if (!string.IsNullOrEmpty(StartUpConfigDto?.RegCode))
            {
                await Output.RegisterWithRegCodeAsync(StartUpConfigDto.RegCode).ConfigureAwait(true);
            }
        }

        public Task PopulateRegistrationCodeList()
        {
            Output.SetRegistrationList(_settingsInteractor.GetRegistrations());
            return Task.CompletedTask;
        }

        public Task SubmitRegistration(string registrationCode)
        {
            throw new NotImplementedException();
        }
    }
}
