/*
 * Acts as the macOS application delegate that drives startup, URL launches, shutdown and
 * display-change handling. WillFinishLaunching runs first. It creates _bootstrap, sets up logging,
 * migrates settings, applies the locale and registers the GetUrl Apple Event handler, and every
 * later callback depends on that bootstrap. If HandleGetURLEvent runs before DidFinishLaunching,
 * the launchedViaUriScheme flag it sets makes DidFinishLaunching skip the command-line startup
 * path. DidFinishLaunching then configures crash reporting and starts log upload and performance
 * counters in the background. ScreenParametersChanged compares screen frames and re-applies the
 * full-screen mode during an active session.
 */
using System;
using System.Threading.Tasks;
using AppKit;
using Autofac;
using CrashManager;
using Foundation;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using System.Runtime.InteropServices;

namespace WorkSpacesClient.macOS
{
    /// <summary>
    /// The Register name is the Objective-C class name the runtime uses when it instantiates this
    /// delegate.
    /// </summary>
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
	{
        /// <summary>
        /// Identifier passed to CrashDetectionHandlerMac.Instance when crash detection is set up in
        /// DidFinishLaunching.
        /// </summary>
        private static readonly string deviceType = "YOUR_DEVICE_TYPE_ID";
        /// <summary>
        /// Null until WillFinishLaunching assigns it; ApplicationShouldTerminate and GetContainer
        /// check for null before use.
        /// </summary>
        private macOSBootstrap _bootstrap;

        /// <summary>
        /// Set by HandleGetURLEvent and cleared at the end of DidFinishLaunching, so it only
        /// affects the first DidFinishLaunching after a URL event.
        /// </summary>
        private bool launchedViaUriScheme = false;
        /// <summary>
        /// Becomes true at the end of DidFinishLaunching; before that, HandleGetURLEvent starts the
        /// application for any parsed URI, even one without a registration code or SSO resume.
        /// </summary>
        private bool appHasLaunched = false;
        private ICrashDetectionHandler crashDetectionHelper;

        /// <summary>
        /// Session metadata keys for crash reports; the region key always gets a value, falling
        /// back to bellatiaRegionUnknownValue when no region is known.
        /// </summary>
        private static readonly string bellatiaRegionKey = "bellatiaRegion";
        private static readonly string bellatiaRegionUnknownValue = "UnknownBELLATIARegion";
        private static readonly string clientVersionKey = "clientVersion";

        /// <summary>
        /// Snapshot of the screens at the last observed change, compared frame by frame in
        /// ScreenParametersChanged.
        /// </summary>
        private NSScreen[] _previousScreens;

        public override void DidFinishLaunching(NSNotification notification)
        {
            var presenter = _bootstrap.GetStartupPresenter();

            // A URL event handled earlier has already run startup actions and started the
            // application with its own DTO, so the command-line path is skipped to avoid starting
            // twice.
            if (!launchedViaUriScheme)
            {
                presenter.PerformStartupActions();
                string[] launchArgs = NSProcessInfo.ProcessInfo.Arguments;
                var startupDto = _bootstrap.GetCliGateway().ParseCliArguments(launchArgs);
                presenter.StartApplication(startupDto);
            }

            // Set up crash detection and upload last crash data
            crashDetectionHelper = CrashDetectionHandlerMac.Instance(deviceType);

            // The marketplace id is attached to crash detection only when the presenter returns
            // one.
            string marketplaceId = presenter.GetCurrentMarketplaceId();
            if (marketplaceId != null)
            {
                crashDetectionHelper.SetMarketplaceId(marketplaceId);
            }

            string region = presenter.GetCurrentRegion();
            if (region != null)
            {
                MDCrashMetadata.AddSessionMetadata(region, bellatiaRegionKey);
            } else
            {
                MDCrashMetadata.AddSessionMetadata(bellatiaRegionUnknownValue, bellatiaRegionKey);
            }

            IDevice Device = _bootstrap.GetContainer().Resolve<IDevice>();
            string deviceUUID = Device.GetDeviceUUID();
            if (!string.IsNullOrEmpty(deviceUUID))
            {
                crashDetectionHelper.SetDeviceId(deviceUUID);
            }

            // The client version goes into crash metadata only when the device reports a non-empty
            // product version.
            if (!string.IsNullOrEmpty(Device.ProductVersion))
            {
                MDCrashMetadata.AddSessionMetadata(Device.ProductVersion, clientVersionKey);
            }

            // Crash detection is enabled, and the previous crash uploaded, only when the region is
            // not air-gapped; the region may be null here.
            if (!Region.IsAirGapped(region))
            {
                crashDetectionHelper.EnableCrashDetection();
                crashDetectionHelper.UploadLastCrash();
            }

            // The log upload runs on the thread pool and is not awaited, so launch finishes
            // without waiting for it.
            _ = Task.Run(_bootstrap.GetContainer().Resolve<Common.UseCases.AutoLogUploadUseCase.LogUploadGateway>().UploadLogsAsync);

            // The counter is resolved on the launching thread and initialized on the thread pool;
            // the null-conditional call skips initialization if resolution gives null.
            IPerformanceCounter perfCounter = _bootstrap.GetContainer().Resolve<IPerformanceCounter>();
            _ = Task.Run(() =>
            {
                perfCounter?.Initialize();
            });

            launchedViaUriScheme = false;
            appHasLaunched = true;
        }

        /// <summary>
        /// Returns Later to tell AppKit to defer quitting when the window manager's Exit declines.
        /// Returns Now when the bootstrap or container is missing, or when no window manager
        /// resolves.
        /// </summary>
        [Export("applicationShouldTerminate:")]
        public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
        {
            if (_bootstrap != null && _bootstrap.GetContainer() != null)
            {
                var windowOpener = _bootstrap.GetContainer().Resolve<IWindowManager>();
                if (windowOpener == null)
                    return NSApplicationTerminateReply.Now;

                var shouldExit = windowOpener.Exit();
                if (!shouldExit)
                    return NSApplicationTerminateReply.Later;
            }

            return NSApplicationTerminateReply.Now;
        }

        /// <summary>
        /// Returning true makes AppKit quit the application once its last window closes.
        /// </summary>
        [Export("applicationShouldTerminateAfterLastWindowClosed:")]
        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return true;
        }

        public override void WillTerminate(NSNotification notification)
        {
        }

        /// <summary>
        /// The order matters: logging needs the container's IDevice log folder, and legacy settings
        /// are migrated before user settings are read and migrated again. Cleanup keeps at most 30
        /// log files and 1048576000 bytes (1000 × 1048576, i.e. 1000 MiB).
        /// </summary>
        public override void WillFinishLaunching(NSNotification notification)
        {
            _bootstrap = new macOSBootstrap();

            Log.SetUp(WorkSpacesClient.Common.Infrastructure.Diagnostics.LogLevel.DEBUG, _bootstrap.GetContainer().Resolve<IDevice>().LogFolder);
            Log.CleanUpLogs(maxNumberOfLogFiles: 30, maxSizeInBytes: 1048576000);
            Log.Info("Target framework " + RuntimeInformation.FrameworkDescription);

            var migrator = _bootstrap.GetContainer().Resolve<Common.UseCases.LegacySettingsMigration.DesktopSettingsMigrator>();
            migrator.MigrateLegacySettings();

            var settingsInteractor = _bootstrap.GetContainer().Resolve<ISettingsInteractor>();
            var localizationManager = _bootstrap.GetContainer().Resolve<ILocalizationManager>();

            var setting = settingsInteractor.GetUserSettings();
            migrator.MigrateSettings(setting);
            localizationManager.Locale = setting.Locale;

            // The selector string must match the Export name on HandleGetURLEvent, or GetUrl Apple
            // Events will not reach that method.
            NSAppleEventManager.SharedAppleEventManager.SetEventHandler(this, new ObjCRuntime.Selector("handleGetURLEvent:withReplyEvent:"),
                                     AEEventClass.Internet, AEEventID.GetUrl);

            MainClass.Bootstrap = _bootstrap;
        }

        /// <summary>
        /// Runs startup actions for every URL event, then parses each non-blank item of the event.
        /// An item that fails to parse is skipped; a non-interruptible session stops processing
        /// entirely.
        /// </summary>
        [Export("handleGetURLEvent:withReplyEvent:")]
        void HandleGetURLEvent(NSAppleEventDescriptor evt, NSAppleEventDescriptor replyEvent)
        {
            var presenter = _bootstrap.GetStartupPresenter();
            presenter.PerformStartupActions();
            launchedViaUriScheme = true;

            StartUpConfigDto startupDto = default;
            // Apple event descriptor items are 1-based, so the loop runs from 1 through
            // NumberOfItems inclusive.
            for (int i = 1; i <= evt.NumberOfItems; i++)
            {
                var item = evt.DescriptorAtIndex(i);
                if (!string.IsNullOrWhiteSpace(item.StringValue))
                {
                    var uriGateway = _bootstrap.GetUriSchemeGateway();
                    // Returning here abandons every remaining item in the event, not just the
                    // current one.
                    if (uriGateway.ShouldNotInterruptCurrentSession())
                    {
                        Log.Debug("Uri launch intercepted for non-interruptible session");
                        return;
                    }
                    else if (!uriGateway.TryParseUriScheme(item.StringValue, out startupDto))
                    {
                        Log.Debug("Skipping current uri schema due to invalid data");
                        continue;
                    }

                    bool shouldLaunchForRegCode = !string.IsNullOrEmpty(startupDto?.RegCode);
                    bool shouldLaunchForSso = startupDto?.IsSsoResume() ?? false;

                    // Once the app has launched, a URI with neither a registration code nor an SSO
                    // resume is parsed but not started. Before launch, any successfully parsed URI
                    // starts the application.
                    if (shouldLaunchForRegCode || shouldLaunchForSso || !appHasLaunched)
                    {
                        Log.Debug("Uri launch started successfully");
                        presenter.StartApplication(startupDto);
                    }
                }
            }
        }

        /// <summary>
        /// The first call, or a call reporting zero screens, only records the screen list. With the
        /// same screen count, frames are compared by index, and the method returns without updating
        /// the snapshot if none differ. For example, two screens where the second changes from
        /// 1920×1080 to 2560×1440 count as a change; a change in screen count always counts as one.
        /// </summary>
        public override void ScreenParametersChanged(NSNotification notification)
        {
            if (_previousScreens == null || NSScreen.Screens.Length == 0) // first call to method
            {
                _previousScreens = NSScreen.Screens;
                return;
            }

            if (_previousScreens != null && _previousScreens.Length == NSScreen.Screens.Length)
            {
                bool screenSizesChanged = false;
                for (int i = 0; i < NSScreen.Screens.Length; i++)
                {
                    if (_previousScreens[i].Frame != NSScreen.Screens[i].Frame)
                    {
                        screenSizesChanged = true;
                        break;
                    }
                }

                if (!screenSizesChanged)
                    return;
            }

            _previousScreens = NSScreen.Screens;
            Log.Info("Screens changed");

            var container = this.GetContainer();
            if (container == null)
                return;

            var stateManager = container.Resolve<IStateManager>();
            // Window modes are re-applied only while a session is active; otherwise the new
            // snapshot is kept and nothing else happens.
            if (!stateManager.WorkspaceAppStates[WorkspaceAppState.IN_ACTIVE_SESSION])
                return;

            var settings = container.Resolve<ISettingsInteractor>();
            var windowManager = container.Resolve<IWindowManager>();

            if (settings.IsWindowFullScreen)
            {
                // A user could have dragged the window to a different display then changed
                // the displays settings such that the window would now have a larger viewable area.
                // In this case we must always fit the window onto the screen to match Mac behavior.
                windowManager.EnterFullScreenMode(false);
            }
            else if (settings.IsWindowFullScreenSingleMonitor)
            {
                // Single-monitor full screen is re-entered so the window matches the new display
                // geometry.
                windowManager.EnterFullScreenSingleMonitorMode();
            }
        }

        /// <summary>
        /// Returns the bootstrap's container, or logs an error and returns null if either the
        /// bootstrap or the container is missing; callers must handle null.
        /// </summary>
        private IContainer GetContainer()
        {
            if (_bootstrap == null)
            {
                Log.Error("Bootstrap is not defined");
                return null;
            }

            var container = _bootstrap.GetContainer();
            if (container == null)
            {
                Log.Error("Container is not defined");
                return null;
            }
            return container;
        }
    }
}
