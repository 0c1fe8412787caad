/*
 * Wraps the shared SUUpdater as the update worker: it turns off automatic checks and registers
 * itself as delegate, so the updater asks it for the feed URL. RefreshFeedURL stores the URL,
 * applies it and starts a background check, all on the main thread.
 */
using System;

using Foundation;

using UpsparkleNet;

using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;

namespace WorkSpacesClient.macOS.UseCases.DesktopUpdateUseCase;

public class DesktopUpdateWorker : SUUpdaterDelegate, IDesktopUpdateWorker
{
    private SUUpdater _updater;
    private string _feedURL;

    public DesktopUpdateWorker()
    {
        _updater = SUUpdater.SharedUpdater;
        _updater.AutomaticallyChecksForUpdates = false;
        _updater.WeakDelegate = this;
    }

    public void SetFeedURL(string feedURL)
    {
        _feedURL = feedURL;
    }

    public void CheckForUpdates()
    {
        _updater.CheckForUpdatesInBackground();
    }

    public void RefreshFeedURL(string feedURL)
    {
        AppKit.NSApplication.SharedApplication.InvokeOnMainThread(() =>
        {
            _feedURL = feedURL;
            _updater.FeedURL = new NSUrl(feedURL);
            CheckForUpdates();
        });
    }

    [Export("feedURLStringForUpdater:")]
    public override string FeedURLStringForUpdater(SUUpdater updater)
    {
        // Before any feed URL has been set, the updater gets a bare scheme string rather than
        // null.
        if (_feedURL == null) {
            return "https://";
        }

        return _feedURL;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _updater.Dispose();
    }
}
