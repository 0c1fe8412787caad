/*
 * Wraps the updater: sets or refreshes its feed URL and starts a check.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateWorker
    {
        void SetFeedURL(string feedURL);

        void RefreshFeedURL(string feedURL);

        void CheckForUpdates();
    }
}
