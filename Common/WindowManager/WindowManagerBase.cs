using System.Drawing;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.CommonGateways.Tracker;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.WindowManager
{
    public abstract class WindowManagerBase<TWindow> : IWindowManager, IMainThread, IAppState, IDisconnectWorkspaceMenuAction
        where TWindow : class, IStreamingWindow
    {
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

        // With no protocol adapter set there is no session to end: the application may quit at once.
        public bool Exit()
        {
            if (_protocolManager.GetProtocolAdapter() == null)
            {
                return true;
            }

            throw new NotImplementedException();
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

        public void CloseInSession(DisconnectReason reason, string reasonDetails)
        {
            throw new NotImplementedException();
        }

        public void DisconnectComplete()
        {
            throw new NotImplementedException();
        }

        public void DisconnectWorkspace()
        {
            throw new NotImplementedException();
        }

        public void OnStreamingStarted()
        {
            throw new NotImplementedException();
        }

        public void BeginReconnectSession()
        {
            throw new NotImplementedException();
        }

        public void EndReconnectSession()
        {
            throw new NotImplementedException();
        }

        public void UpdateAppState(WorkspaceAppState state, bool value)
        {
            throw new NotImplementedException();
        }

        public void CloseWindow(IStreamingWindow window)
        {
            throw new NotImplementedException();
        }

        public void SaveWindowPosition()
        {
            throw new NotImplementedException();
        }

        public bool IsPositionValid(List<Rectangle> screens, Rectangle position, bool mustBeFullyVisible)
        {
            throw new NotImplementedException();
        }

        public bool IsHighDpiStreamingMode()
        {
            throw new NotImplementedException();
        }

        public List<Topology> GetProtocolTopologies()
        {
            throw new NotImplementedException();
        }

        public List<Topology> GetPlatformWindowLocations()
        {
            throw new NotImplementedException();
        }

        public void RealignWindowOrderBasedOnRetrievedTopologies(List<Topology> topologies)
        {
            throw new NotImplementedException();
        }

        public Rectangle GetBoundingRectangle()
        {
            throw new NotImplementedException();
        }

        public void SetAgentPerceivedWindowDimension(int index, Rectangle dimension)
        {
            throw new NotImplementedException();
        }

        public void UpdateWindowViewSize(int index, Rectangle size)
        {
            throw new NotImplementedException();
        }

        public IntPtr GetImageBuffer(int index)
        {
            throw new NotImplementedException();
        }

        public void RefreshScreen(int index, Rectangle dirtyArea)
        {
            throw new NotImplementedException();
        }

        public void ToggleFullScreenMode()
        {
            throw new NotImplementedException();
        }

        protected void SetupInSession(TopologyChangedHandler topologyChangedHandler)
        {
            throw new NotImplementedException();
        }

        protected void SetupInSessionForAutoReconnect(TopologyChangedHandler topologyChangedHandler)
        {
            throw new NotImplementedException();
        }

        protected void RemoveWindowAt(int index)
        {
            throw new NotImplementedException();
        }

        protected void UpdateFullScreenMenuText()
        {
            throw new NotImplementedException();
        }

        protected virtual void CleanupSessionAdapters()
        {
            throw new NotImplementedException();
        }
    }
}
