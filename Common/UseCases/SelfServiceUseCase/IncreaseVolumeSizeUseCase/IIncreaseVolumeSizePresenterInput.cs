/*
 * Input side of the volume dialog: one call that starts the chosen increase.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public interface IIncreaseVolumeSizePresenterInput : IPresenterInputBase
    {
        void IncreaseVolumeSize();
    }
}
