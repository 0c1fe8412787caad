using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase
{
    public interface IRegistrationManagementPersenterInput : IPresenterInputBase
    {
        bool DisplayInUse { get; }

        Task<IEnumerable<RegistrationPersistenceDto>> GetRegistrationsList();

        Task<bool> GetRemoteRememberMeAdminSetting(string registrationCode);

        void RemoveRegistration(string registrationCode);

        void SaveRegistrationChange(RegistrationPersistenceDto registration);

        void SaveSaveRegistration(bool saveRegistration);

        bool ShowRememberMeAlert(bool originalRememberMe, bool newRememberMe);

        void UpdateRememberMeForCurrentSession(bool rememberMe);
    }

    public interface IRegistrationManagementPresenterOutput : IPresenterOutputBase
    {
        void PopulateRegistrationList(IEnumerable<RegistrationPersistenceDto> list);

        void PopulateSaveRegistration(bool saveRegistration);

        void ClearRegistrationData();
    }

    public class RegistrationManagementPresenter : PresenterBase<IRegistrationManagementPresenterOutput>, IRegistrationManagementPersenterInput
    {
        public bool DisplayInUse => throw new NotImplementedException();

        public override Task BeginUseCase() => throw new NotImplementedException();

        public Task<IEnumerable<RegistrationPersistenceDto>> GetRegistrationsList() => throw new NotImplementedException();

        public Task<bool> GetRemoteRememberMeAdminSetting(string registrationCode) => throw new NotImplementedException();

        public void RemoveRegistration(string registrationCode) => throw new NotImplementedException();

        public void SaveRegistrationChange(RegistrationPersistenceDto registration) => throw new NotImplementedException();

        public void SaveSaveRegistration(bool saveRegistration) => throw new NotImplementedException();

        public bool ShowRememberMeAlert(bool originalRememberMe, bool newRememberMe) => throw new NotImplementedException();

        public void UpdateRememberMeForCurrentSession(bool rememberMe) => throw new NotImplementedException();
    }
}
