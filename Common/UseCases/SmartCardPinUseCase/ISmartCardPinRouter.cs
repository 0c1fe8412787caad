/*
 * The smart-card PIN page's only navigation: to the registration use case.
 */
namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinRouter
    {
        void NavigateToRegisterUsecase();
    }
}
