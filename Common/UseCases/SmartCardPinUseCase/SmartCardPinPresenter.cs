using System.Security;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public class SmartCardPinPresenter : PresenterBase<ISmartCardPinPresenterOutput>, ISmartCardPinPresenterInput
    {
        public void SetAllocatedResource(BrokerAllocateResourceResponseDto brokerAllocateResource)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }

        public void EnteredPin(SecureString pin)
        {
            throw new NotImplementedException();
        }

        public void NavigateToRegisterUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
