/*
 * Smart-card PIN page input: submit the entered PIN as a SecureString, or go to registration.
 */
using System.Security;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinPresenterInput : IPresenterInputBase
    {
        void EnteredPin(SecureString pin);

        void NavigateToRegisterUseCase();
    }
}
