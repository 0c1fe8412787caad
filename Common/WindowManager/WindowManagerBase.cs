/*
 * Base of a platform window manager for a streaming session. It keeps the session windows in a
 * list and drives each session's lifetime through private flags. A subclass calls SetupInSession,
 * or SetupInSessionForAutoReconnect, to open or update the windows and initialize the protocol
 * adapter. Windows are then addressed by index through the frame and topology methods. Exit,
 * DisconnectWorkspace and CloseWindow only ask the adapter to disconnect, and the teardown happens
 * in CloseInSession, which, like OnStreamingStarted and DisconnectComplete, is posted through
 * ExecuteOnMainThread.
 */
using System.Drawing;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.UseCases.CommonGateways.Tracker;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.WindowManager
{
    public abstract class WindowManagerBase<TWindow> : IWindowManager, IMainThread, IAppState, IDisconnectWorkspaceMenuAction
        where TWindow : class, IStreamingWindow
    {
        /// <summary>
        /// A window's position in this list is the index passed to the adapter's
        /// CleanupResourcesForWindow and used by the frame methods. Removing a window shifts every
        /// later index down by one.
        /// </summary>
        protected readonly List<TWindow> _sessionWindows = new List<TWindow>();
        protected readonly IStateManager _stateManager;
        protected readonly IInSessionRouter _inSessionRouter;
        protected readonly DisconnectEvent _disconnectEvent;
        protected readonly ProtocolManager _protocolManager;
        protected readonly BaseDialogService _dialogService;
        protected readonly ISettingsInteractor _settingsInteractor;
        protected readonly MenuInteractor _menuInteractor;
        protected readonly ISessionManager _sessionManager;
        protected readonly InSessionInteractor _inSessionInteractor;
        protected readonly ConnectAttemptTracker _connectAttempt;
        protected readonly IResourceManager _resourceManager;
        protected TopologyChangedHandler _topologyChangedHandler;
        protected ISessionFactory _sessionFactory;
        protected Action ctrlAltDelHanlder;
        /// <summary>
        /// True from setup until CloseInSession runs. It makes CloseInSession act once per session
        /// and gates Exit and DisconnectWorkspace.
        /// </summary>
        private bool _sessionRunning;
        /// <summary>
        /// Set by Exit. It makes CloseInSession and DisconnectComplete move to the Disconnecting
        /// state instead of routing to the session closed page, and only SetupInSession resets it.
        /// </summary>
        private bool _exiting;
        /// <summary>
        /// Set by DisconnectWorkspace, then read and cleared by CloseInSession.
        /// </summary>
        private bool _userDisconnected;
        /// <summary>
        /// Set by DisconnectQuietly, which makes CloseInSession skip the router; SetupInSession
        /// resets it.
        /// </summary>
        private bool _quiet;

        protected WindowManagerBase(IStateManager stateManager, IInSessionRouter inSessionRouter, DisconnectEvent disconnectEvent,
            ProtocolManager protocolManager, BaseDialogService dialogService, ISettingsInteractor settingsInteractor, MenuInteractor menuInteractor,
            ISessionManager sessionManager, InSessionInteractor inSessionInteractor, ConnectAttemptTracker connectAttempt, IResourceManager resourceManager)
        {
            _stateManager = stateManager;
            _inSessionRouter = inSessionRouter;
            _disconnectEvent = disconnectEvent;
            _protocolManager = protocolManager;
            _dialogService = dialogService;
            _settingsInteractor = settingsInteractor;
            _menuInteractor = menuInteractor;
            _sessionManager = sessionManager;
            _inSessionInteractor = inSessionInteractor;
            _connectAttempt = connectAttempt;
            _resourceManager = resourceManager;
        }

        protected abstract void CreateSessionWindow(WindowPosition windowPosition);

        protected abstract void updateSessionWindow();

        protected abstract void OnInSessionWindowShown();

        protected abstract List<Topology> AdjustScreenLocationsBasedOnPlatform(List<Topology> topologies);

        public abstract List<LocalScreen> GetScreens();

        public abstract void cleanUpPopups();

        public abstract void EnterFullScreenMode(bool forceTopologyChange = false);

        public abstract void EnterFullScreenSingleMonitorMode();

        public abstract void EnterSingleWindowMode();

        public abstract void ExecuteOnMainThread(Action action);

        public void SetSessionFactory(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
        }

        // With no session running the application may quit at once; otherwise the session is ended first and the
        // application is told to terminate once the window manager reaches the Disconnecting state.
        public bool Exit()
        {
            var adapter = _protocolManager.GetProtocolAdapter();
            // A null adapter counts as no session, even while _sessionRunning is true.
            if (adapter == null || !_sessionRunning)
            {
                return true;
            }
            Log.Info("Exit requested during a session: disconnecting first");
            _exiting = true;
            if (adapter is ISetupProtocolAdapter setup)
            {
                // An adapter that may not be terminated right after exit (PCoIP) still reports its disconnection.
                setup.ShuttingDown = adapter.SafeTerminateAfterExit;
                setup.DisconnectSession();
            }
            return false;
        }

        public void SetCtrlAltDelHandler(Action handler)
        {
            ctrlAltDelHanlder = handler;
        }

        public void DeleteCtrlAltDelHandler()
        {
            ctrlAltDelHanlder = null;
        }

        public int GetInsessionWindowCount()
        {
            return _sessionWindows.Count;
        }

        // The session is over (the server or the user ended it, or it failed): close its windows and show why.
        public void CloseInSession(DisconnectReason reason, string reasonDetails)
        {
            // The check and all changes run on the main thread. A second call for the same session
            // finds _sessionRunning false and does nothing.
            ExecuteOnMainThread(() =>
            {
                if (!_sessionRunning)
                {
                    return;
                }
                // The user's own disconnect is reported as such whatever cause the protocol gives.
                reason = _userDisconnected ? DisconnectReason.ReceivedExit : reason;
                _userDisconnected = false;
                Log.Info("Closing session: {0} ({1})", reason, reasonDetails);
                _sessionRunning = false;
                _dialogService.CloseAllDialogs();
                // Windows are removed from the end, so no window's index shifts before the adapter
                // cleans up its resources.
                while (_sessionWindows.Count > 0)
                {
                    RemoveWindowAt(_sessionWindows.Count - 1);
                }
                // The adapter is read before CleanupSessionAdapters sets the protocol to null,
                // because the exit branch below still needs it.
                var adapter = _protocolManager.GetProtocolAdapter();
                (adapter as ISetupProtocolAdapter)?.ShutDown();
                CleanupSessionAdapters();
                UpdateAppState(WorkspaceAppState.IN_ACTIVE_SESSION, false);
                if (_exiting)
                {
                    // The `!= false` test also holds for a null adapter, so quitting is released
                    // at once. When the adapter's SafeTerminateAfterExit is false, setting
                    // Disconnecting is left to DisconnectComplete.
                    if (adapter?.SafeTerminateAfterExit != false)
                    {
                        UpdateAppState(WorkspaceAppState.Disconnecting, true);
                    }
                    return;
                }
                if (!_quiet)
                {
                    _inSessionRouter.SessionClosed(reason, reasonDetails);
                }
            });
        }

        public void DisconnectComplete()
        {
            // This matters only while exiting, where it releases the quit that CloseInSession held
            // back.
            ExecuteOnMainThread(() =>
            {
                if (_exiting)
                {
                    UpdateAppState(WorkspaceAppState.Disconnecting, true);
                }
            });
        }

        public void DisconnectWorkspace()
        {
            // Does nothing without a running session or an adapter that can disconnect. The flag
            // set here makes CloseInSession report ReceivedExit.
            if (_protocolManager.GetProtocolAdapter() is ISetupProtocolAdapter setup && _sessionRunning)
            {
                Log.Info("User disconnects the session");
                _userDisconnected = true;
                setup.DisconnectSession();
            }
        }

        // The workspace is changing (rebuild, compute type): its status page replaces the session ended page.
        public void DisconnectQuietly()
        {
            // With no running session the flag stays set until the next SetupInSession resets it.
            _quiet = true;
            DisconnectWorkspace();
        }

        public void OnStreamingStarted()
        {
            // Hides the transition view that SetupInSession showed on each window, then marks the
            // session active.
            ExecuteOnMainThread(() =>
            {
                foreach (var window in _sessionWindows)
                {
                    window.SetTrasitionViewVisbility(false);
                }
                OnInSessionWindowShown();
                UpdateAppState(WorkspaceAppState.IN_ACTIVE_SESSION, true);
            });
        }

        public void BeginReconnectSession()
        {
            // Runs on the calling thread, not through ExecuteOnMainThread. The overlays stay until
            // EndReconnectSession hides them.
            foreach (var window in _sessionWindows)
            {
                window.ShowOverlayScreen();
            }
        }

        public void EndReconnectSession()
        {
            foreach (var window in _sessionWindows)
            {
                window.HideOverlayScreen();
            }
        }

        public void UpdateAppState(WorkspaceAppState state, bool value)
        {
            _stateManager.UpdateState(state, value);
        }

        // The user closed a session window: the last one ends the session, others leave the remaining layout.
        public void CloseWindow(IStreamingWindow window)
        {
            // A window of another type becomes null, IndexOf returns -1 and the call is ignored.
            var index = _sessionWindows.IndexOf(window as TWindow);
            if (index < 0)
            {
                return;
            }
            if (_sessionWindows.Count == 1)
            {
                DisconnectWorkspace();
                return;
            }
            // Later windows shift down one index, which matches the adapter cleanup for this
            // index. The topology handler is then notified.
            _sessionWindows.RemoveAt(index);
            (_protocolManager.GetProtocolAdapter() as ISetupProtocolAdapter)?.CleanupResourcesForWindow(index);
            _topologyChangedHandler?.TopologyChanged(true);
        }

        public void SaveWindowPosition()
        {
            // Full-screen layouts are not saved, so what is stored is the first window's position
            // in windowed mode.
            if (_sessionWindows.Count == 0 || _settingsInteractor.IsWindowFullScreen || _settingsInteractor.IsWindowFullScreenSingleMonitor)
            {
                return;
            }
            var settings = _settingsInteractor.GetUserSettings();
            settings.WindowPosition = _sessionWindows[0].GetPosition();
            _settingsInteractor.SaveUserSettings(settings);
        }

        public bool IsPositionValid(List<Rectangle> screens, Rectangle position, bool mustBeFullyVisible)
        {
            // An empty or inverted rectangle is rejected. Fully visible means inside one screen: a
            // 100×100 window at (1900,0) over two side-by-side 1920-wide screens meets both but
            // fits in neither, so it passes only when mustBeFullyVisible is false. An empty screen
            // list always gives false.
            if (position.Width <= 0 || position.Height <= 0)
            {
                return false;
            }
            return mustBeFullyVisible ? screens.Any(s => s.Contains(position)) : screens.Any(s => s.IntersectsWith(position));
        }

        public bool IsHighDpiStreamingMode()
        {
            // Settings without StreamingSettings count as not high DPI, the same default the
            // settings presenter shows.
            return _settingsInteractor.GetUserSettings().StreamingSettings?.IsHighDpiMode == true;
        }

        // The layout the server should stream: one head per session window, in platform and then protocol coordinates.
        public List<Topology> GetProtocolTopologies()
        {
            var topologies = GetPlatformWindowLocations();
            // With no windows, no platform or protocol adjustment runs.
            if (topologies.Count == 0)
            {
                return topologies;
            }
            topologies = AdjustScreenLocationsBasedOnPlatform(topologies);
            return _protocolManager.GetProtocolAdapter() is ITopologyUpdateProtocolAdapter adapter
                ? adapter.AdjustScreenLocationsBasedOnProtocol(topologies)
                : topologies;
        }

        public List<Topology> GetPlatformWindowLocations()
        {
            return _sessionWindows.Select(w =>
            {
                // Side effect: each window's LocalCachedWindowDimensions is refreshed to this
                // truncated area. Only the Y DPI is passed on.
                var area = w.GetLocation().ToRectangle();
                w.LocalCachedWindowDimensions = area;
                return new Topology { ScreenArea = area, IsPrimary = w.IsPrimary, DpiY = w.GetYDpi(), Rotation = w.Rotation };
            }).ToList();
        }

        // The server answered with its layout: each window shows the head of the same index.
        public void RealignWindowOrderBasedOnRetrievedTopologies(List<Topology> topologies)
        {
            // Only the first min(topologies, windows) pairs are matched: for example, 3 topologies
            // and 2 windows update windows 0 and 1.
            for (var i = 0; i < Math.Min(topologies.Count, _sessionWindows.Count); i++)
            {
                _sessionWindows[i].AgentPerceivedWindowDimensions = topologies[i].ScreenArea;
            }
        }

        public Rectangle GetBoundingRectangle()
        {
            // DefaultIfEmpty gives Rectangle.Empty instead of letting Aggregate throw when there
            // are no windows. Windows at (0,0,100,100) and (200,50,100,100) give the union
            // (0,0,300,150).
            return _sessionWindows.Select(w => w.GetLocation().ToRectangle()).DefaultIfEmpty(Rectangle.Empty).Aggregate(Rectangle.Union);
        }

        public void SetAgentPerceivedWindowDimension(int index, Rectangle dimension)
        {
            // The index must be within the list, or List throws ArgumentOutOfRangeException; the
            // same holds in UpdateWindowViewSize.
            _sessionWindows[index].AgentPerceivedWindowDimensions = dimension;
        }

        public void UpdateWindowViewSize(int index, Rectangle size)
        {
            _sessionWindows[index].LocalImageDimension = size;
            _sessionWindows[index].SetDrawingAreaSize(size.Width, size.Height);
        }

        public IntPtr GetImageBuffer(int index)
        {
            // An index past the last window gives IntPtr.Zero, but a negative index still throws.
            return index < _sessionWindows.Count ? _sessionWindows[index].GetImagePointer() : IntPtr.Zero;
        }

        public void RefreshScreen(int index, Rectangle dirtyArea)
        {
            if (index < _sessionWindows.Count)
            {
                _sessionWindows[index].UpdateDirtyArea(dirtyArea);
            }
        }

        public void ToggleFullScreenMode()
        {
            // Either full-screen mode goes back to a single window. From windowed mode the toggle
            // enters multi-monitor full screen, not the single-monitor mode.
            if (_settingsInteractor.IsWindowFullScreen || _settingsInteractor.IsWindowFullScreenSingleMonitor)
            {
                EnterSingleWindowMode();
            }
            else
            {
                EnterFullScreenMode();
            }
        }

        // A session begins: open its windows in the saved mode with the transition view, then let the protocol connect.
        protected void SetupInSession(TopologyChangedHandler topologyChangedHandler)
        {
            _topologyChangedHandler = topologyChangedHandler;
            // The flags are reset before any window is created, so _exiting or _quiet left over
            // from an earlier session cannot affect this one.
            _sessionRunning = true;
            _exiting = false;
            _quiet = false;
            if (_settingsInteractor.IsWindowFullScreen)
            {
                EnterFullScreenMode();
            }
            else if (_settingsInteractor.IsWindowFullScreenSingleMonitor)
            {
                EnterFullScreenSingleMonitorMode();
            }
            else
            {
                EnterSingleWindowMode();
            }
            foreach (var window in _sessionWindows)
            {
                window.SetTrasitionViewVisbility(true);
            }
            (_protocolManager.GetProtocolAdapter() as ISetupProtocolAdapter)?.Initialize();
        }

        protected void SetupInSessionForAutoReconnect(TopologyChangedHandler topologyChangedHandler)
        {
            // Leaves _exiting and _quiet as they are, updates the existing windows instead of
            // entering a display mode, and shows no transition view.
            _topologyChangedHandler = topologyChangedHandler;
            _sessionRunning = true;
            updateSessionWindow();
            (_protocolManager.GetProtocolAdapter() as ISetupProtocolAdapter)?.Initialize();
        }

        protected void RemoveWindowAt(int index)
        {
            var window = _sessionWindows[index];
            _sessionWindows.RemoveAt(index);
            (_protocolManager.GetProtocolAdapter() as ISetupProtocolAdapter)?.CleanupResourcesForWindow(index);
            window.CloseWindow();
        }

        protected void UpdateFullScreenMenuText()
        {
            var fullScreen = _settingsInteractor.IsWindowFullScreen || _settingsInteractor.IsWindowFullScreenSingleMonitor;
            _menuInteractor.UpdateMenuText(MenuIdentifier.SwitchFullScreen, fullScreen ? "LEAVE_FULL_SCREEN" : "ENTER_FULL_SCREEN");
        }

        protected virtual void CleanupSessionAdapters()
        {
            // The handlers are dropped together with the protocol, so nothing set for the ended
            // session stays reachable from here.
            _topologyChangedHandler = null;
            ctrlAltDelHanlder = null;
            _protocolManager.SetProtocol(null);
        }
    }
}
