using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;

namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    public interface ICobrandingInteractor
    {
        PlatformWsAssetsDto GetCachedAssets();
    }
}
