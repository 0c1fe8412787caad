/*
 * Drives the registration page. A typed or start-up code is checked with the registration service
 * and stored as a registration, then its branding is loaded, and the page routes to pre-session.
 * BeginUseCase resets the page to default assets and lists the stored registrations. When the
 * start-up config carries a code, it then asks the view to register that code. The presenter keeps
 * a JSON snapshot of the list it last showed. When the concrete settings interactor reports a
 * save, the view is asked to refresh only if the stored list differs from that snapshot.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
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

    public interface IRegistrationPresenterOutput : IPresenterOutputBase, Services.Localization.ILanguageChangedListener
    {
        void SetRegistrationList(IEnumerable<RegistrationPersistenceDto> cachedRegistrationCodes);

        void SetWsAssets(PlatformWsAssetsDto platformAssets, ClientBrandingDto cobrandingDto);

        Task RegisterWithRegCodeAsync(string regCode);

        void RefreshRegistrationList();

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
        private readonly IRegistrationRouter _router;
        private readonly RegistrationGateway _registrationGateway;
        private readonly ICobrandingInteractor _cobrandingInteractor;
        private readonly ClientCustomizationCache _customizationCache;
        /// <summary>
        /// JSON text of the registrations last handed to the view. Comparing text catches a changed
        /// field, an added or removed entry, and a reordering.
        /// </summary>
        private string _shownRegistrations;

        public RegistrationPresenter(ISettingsInteractor settingsInteractor, IRegistrationRouter router, RegistrationGateway registrationGateway,
            ICobrandingInteractor cobrandingInteractor, ClientCustomizationCache customizationCache)
        {
            _settingsInteractor = settingsInteractor;
            _router = router;
            _registrationGateway = registrationGateway;
            _cobrandingInteractor = cobrandingInteractor;
            _customizationCache = customizationCache;
            // SettingsSaved is reached only through the concrete type, so with any other
            // ISettingsInteractor the list is not refreshed on saves. Dispose removes the handler.
            if (settingsInteractor is SettingsInteractor interactor)
            {
                interactor.SettingsSaved += OnSettingsSaved;
            }
        }

        /// <summary>
        /// Read in BeginUseCase, where its RegCode triggers automatic registration. The whole
        /// object is passed on to pre-session.
        /// </summary>
        public StartUpConfigDto StartUpConfigDto { get; set; }

        public override async Task BeginUseCase()
        {
            // Branding belongs to a registration: the page starts with the default assets.
            Output.SetWsAssets(null, null);
            await PopulateRegistrationCodeList().ConfigureAwait(true);
            if (!string.IsNullOrEmpty(StartUpConfigDto?.RegCode))
            {
                // A start-up code is registered through the view, only after the list has been
                // shown.
                await Output.RegisterWithRegCodeAsync(StartUpConfigDto.RegCode).ConfigureAwait(true);
            }
        }

        public Task PopulateRegistrationCodeList()
        {
            // The snapshot is taken here so OnSettingsSaved compares against exactly what the view
            // was last given.
            _shownRegistrations = JsonConvert.SerializeObject(_settingsInteractor.GetRegistrations());
            Output.SetRegistrationList(_settingsInteractor.GetRegistrations());
            return Task.CompletedTask;
        }

        // Saved registrations changed elsewhere (Manage Login Information): the page offers them at once.
        private void OnSettingsSaved(object sender, EventArgs e)
        {
            // A save that leaves the registrations unchanged, such as one touching only other
            // settings, does not refresh the list.
            if (JsonConvert.SerializeObject(_settingsInteractor.GetRegistrations()) != _shownRegistrations)
            {
                Output.RefreshRegistrationList();
            }
        }

        public override void Dispose()
        {
            // Detaches under the same type check as the constructor, so a disposed presenter no
            // longer reacts to saves.
            if (_settingsInteractor is SettingsInteractor interactor)
            {
                interactor.SettingsSaved -= OnSettingsSaved;
            }
            base.Dispose();
        }

        // A code is looked up at the registration service, then saved as the current registration (keeping its
        // alias and keep-me-logged-in choice if it was saved before) with its branding; pre-session follows.
        public async Task SubmitRegistration(string registrationCode)
        {
            // Surrounding spaces are dropped. Null, empty or all-space input shows the
            // invalid-code error and sends no request.
            var code = registrationCode?.Trim();
            if (string.IsNullOrEmpty(code))
            {
                Output.ShowErrorWithoutRetry(LocalizedStrings.REGISTRATION_ERROR_INVALID_CODE);
                return;
            }

            RegistrationInfoDto info;
            try
            {
                info = await _registrationGateway.GetRegistrationAsync(code).ConfigureAwait(true);
            }
            catch (InvalidRegistrationCodeException e)
            {
                // The service answered 404, so the code is wrong and a retry would not help.
                Log.Info(e.Message);
                Output.ShowErrorWithoutRetry(LocalizedStrings.REGISTRATION_ERROR_INVALID_CODE);
                return;
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException)
            {
                // The service was unreachable, timed out or sent an unreadable body; the same code
                // may work later, so a retry is offered. Any other exception propagates.
                Log.Warning("Registration service not reached", e);
                Output.ShowErrorWithRetry(LocalizedStrings.REGISTRATION_ERROR_NETWORK);
                return;
            }

            // The stored entry is matched on the code the service returned, so a previous alias
            // and keep-me-logged-in choice carry over.
            var saved = _settingsInteractor.GetRegistrations().FirstOrDefault(r => r.RegistrationCode == info.RegistrationCode);
            // Keep-me-logged-in survives only if the organisation allows it and it was on before.
            // Allowed with a stored true gives true; allowed with no stored entry gives false;
            // disallowed gives false whatever was stored.
            var registration = new RegistrationPersistenceDto
            {
                RegistrationCode = info.RegistrationCode,
                CustomDescription = saved?.CustomDescription,
                FriendlyRegionName = info.FriendlyRegionName,
                Region = info.Region,
                OrgName = info.OrganisationName,
                RememberMeSetting = info.RememberMeAllowed && (saved?.RememberMeSetting ?? false),
            };
            // The registration is saved before branding is fetched, so a branding failure still
            // leaves it stored and navigation going ahead.
            _settingsInteractor.SaveRegistration(registration);
            Log.Info("Registered {0} ({1}, directory {2})", info.RegistrationCode, info.OrganisationName, info.DirectoryId);

            try
            {
                var assets = await _cobrandingInteractor.RefreshAssetsAsync(registration).ConfigureAwait(true);
                // The co-branding assets reach the view together with the cached client branding.
                Output.SetWsAssets(assets, _customizationCache.CachedBranding);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is JsonException || e is IOException)
            {
                // Branding errors are logged and swallowed, and the assets already shown stay as
                // they were.
                Log.Warning("Branding of the registration not loaded", e);
            }
            // The page may have been disposed during the awaits; in that case routing is skipped.
            if (!IsDisposed)
            {
                _router.NavigateToBeginPresessionUseCase(true, StartUpConfigDto);
            }
        }
    }
}
