/*
 * Exposes the update check and the once-per-launch "updated" flag.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateInteractor
    {
        void CheckForUpdates();

        bool IsClientUpdated();
    }
}
