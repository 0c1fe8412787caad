/*
 * Backs the page for managing saved registrations. BeginUseCase shows the save-registrations flag
 * and, when that flag is on, the stored registrations; turning the flag off clears the view
 * instead. Changes to a stored entry's alias and keep-me-logged-in choice are written back through
 * the settings interactor. Whether an organisation allows keep-me-logged-in is asked of the
 * registration service. DisplayInUse reads the session manager, so its value follows sessions
 * opening and closing.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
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
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly RegistrationGateway _registrationGateway;
        private readonly ISessionManager _sessionManager;

        public RegistrationManagementPresenter(ISettingsInteractor settingsInteractor, RegistrationGateway registrationGateway, ISessionManager sessionManager)
        {
            _settingsInteractor = settingsInteractor;
            _registrationGateway = registrationGateway;
            _sessionManager = sessionManager;
        }

        // The current registration is "in use" while a session is open, else it is the default one.
        public bool DisplayInUse => _sessionManager.CurrentSession != null;

        public override async Task BeginUseCase()
        {
            Output.PopulateSaveRegistration(_settingsInteractor.GetUserSettings().SaveRegistrations);
            // Resumes on the captured context before handing the list to the view.
            Output.PopulateRegistrationList(await GetRegistrationsList().ConfigureAwait(true));
        }

        public Task<IEnumerable<RegistrationPersistenceDto>> GetRegistrationsList()
        {
            // With saving switched off the view gets an empty list even if registrations are
            // stored. ToList fixes the stored list as it is at this moment.
            IEnumerable<RegistrationPersistenceDto> list = _settingsInteractor.GetUserSettings().SaveRegistrations
                ? _settingsInteractor.GetRegistrations().ToList()
                : Enumerable.Empty<RegistrationPersistenceDto>();
            return Task.FromResult(list);
        }

        // Keep-me-logged-in is offered only where the organisation allows it.
        public async Task<bool> GetRemoteRememberMeAdminSetting(string registrationCode)
        {
            try
            {
                // Like every GetRegistrationAsync call, this lookup uses the default region.
                // Network failures, timeouts, unreadable JSON and unknown codes all give false, so
                // keep-me-logged-in is not offered when the answer is unknown. Other exceptions
                // propagate.
                var info = await _registrationGateway.GetRegistrationAsync(registrationCode).ConfigureAwait(true);
                return info.RememberMeAllowed;
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException || e is InvalidRegistrationCodeException)
            {
                Log.Warning("Remember-me setting of the organisation not known", e);
                return false;
            }
        }

        public void RemoveRegistration(string registrationCode)
        {
            _settingsInteractor.RemoveRegistration(registrationCode);
        }

        public void SaveRegistrationChange(RegistrationPersistenceDto registration)
        {
            // Matched on the exact, case-sensitive code. A code that is not stored returns without
            // saving anything.
            var saved = _settingsInteractor.GetRegistrations().FirstOrDefault(r => r.RegistrationCode == registration.RegistrationCode);
            if (saved == null)
            {
                return;
            }
            // A blank alias is stored as null; any other alias is trimmed, so "  Home " becomes
            // "Home".
            saved.CustomDescription = string.IsNullOrWhiteSpace(registration.CustomDescription) ? null : registration.CustomDescription.Trim();
            saved.RememberMeSetting = registration.RememberMeSetting;
            // The change is made on the entry returned by GetRegistrations, then the whole user
            // settings object is saved.
            _settingsInteractor.SaveUserSettings(_settingsInteractor.GetUserSettings());
        }

        public void SaveSaveRegistration(bool saveRegistration)
        {
            // The flag is persisted before the view changes. On, the stored registrations are
            // reloaded; off, the shown data is cleared.
            _settingsInteractor.SaveSaveRegistrations(saveRegistration);
            if (saveRegistration)
            {
                Output.PopulateRegistrationList(_settingsInteractor.GetRegistrations().ToList());
            }
            else
            {
                Output.ClearRegistrationData();
            }
        }

        // A changed keep-me-logged-in choice applies from the next sign-in: the user is told so.
        public bool ShowRememberMeAlert(bool originalRememberMe, bool newRememberMe) => originalRememberMe != newRememberMe;

        public void UpdateRememberMeForCurrentSession(bool rememberMe)
        {
            // The first stored registration is taken as the current one, and with none stored
            // nothing happens. This method sets the property only and calls no save.
            var current = _settingsInteractor.GetRegistrations().FirstOrDefault();
            if (current != null)
            {
                current.RememberMeSetting = rememberMe;
            }
        }
    }
}
