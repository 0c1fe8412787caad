namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateInteractor
    {
    }
}
