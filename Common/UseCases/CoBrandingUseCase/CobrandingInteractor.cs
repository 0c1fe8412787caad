using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;

namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    public class CobrandingInteractor : ICobrandingInteractor
    {
        public PlatformWsAssetsDto GetCachedAssets()
        {
            throw new NotImplementedException();
        }
    }
}
