/*
 * Names the appcast file that ends the feed URL for a region.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateInfoWorker
    {
        string GetAppcastFileName(string endPointRegion);
    }
}
