/*
 * Input side of the confirmation page; it adds no calls.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IConfirmationPagePresenterInput : IPresenterInputBase
    {
    }
}
