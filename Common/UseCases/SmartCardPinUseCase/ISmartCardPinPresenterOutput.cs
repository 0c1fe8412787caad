/*
 * Gives the smart-card PIN view its branding: platform assets, client branding and a legal-text
 * viewer value.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinPresenterOutput : IPresenterOutputBase
    {
        void SetCobrandingAssets(PlatformWsAssetsDto assetDto, ClientBrandingDto dto, string legalTextViewer);
    }
}
