/*
 * Declares reading the stored branding assets of the current registration and fetching fresh ones
 * for a given registration.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    public interface ICobrandingInteractor
    {
        PlatformWsAssetsDto GetCachedAssets();

        Task<PlatformWsAssetsDto> RefreshAssetsAsync(RegistrationPersistenceDto registration);
    }
}
