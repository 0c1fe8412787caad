using System.Security;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    // The smart-card PIN page (and the certificate picker, which shares this presenter) with the organisation's branding.
    public class SmartCardPinPresenter : PresenterBase<ISmartCardPinPresenterOutput>, ISmartCardPinPresenterInput
    {
        private readonly ISmartCardPinRouter _router;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly RegistrationGateway _registrationGateway;
        private BrokerAllocateResourceResponseDto _allocatedResource;

        public SmartCardPinPresenter(ISmartCardPinRouter router, ISettingsInteractor settingsInteractor, RegistrationGateway registrationGateway)
        {
            _router = router;
            _settingsInteractor = settingsInteractor;
            _registrationGateway = registrationGateway;
        }

        public void SetAllocatedResource(BrokerAllocateResourceResponseDto brokerAllocateResource)
        {
            _allocatedResource = brokerAllocateResource;
        }

        public override async Task BeginUseCase()
        {
            var registration = _settingsInteractor.GetRegistrations().FirstOrDefault();
            try
            {
                var branding = registration == null ? null
                    : await _registrationGateway.GetBrandingAsync(registration.RegistrationCode, registration.Region).ConfigureAwait(true);
                Output.SetCobrandingAssets(null, branding, null);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidRegistrationCodeException)
            {
                Log.Warning("Branding of the smart-card page not available", e);
                Output.SetCobrandingAssets(null, null, null);
            }
        }

        // Nothing in this client takes a smart-card PIN further: neither streaming SDK binding offers a PIN, and no
        // answer of the services asks for one, so nothing navigates to this page.
        public void EnteredPin(SecureString pin)
        {
            throw new NotImplementedException();
        }

        public void NavigateToRegisterUseCase()
        {
            _router.NavigateToRegisterUsecase();
        }
    }
}
