namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public class DesktopUpdateInteractor : IDesktopUpdateInteractor
    {
    }
}
