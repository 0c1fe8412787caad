/*
 * Manages the macOS windows of a streaming session: one pre-session window and a list of
 * in-session windows, one per streamed monitor, that are rebuilt as the user moves between
 * windowed, single-monitor full screen and all-monitor full screen. SetupInsession or
 * SetupInsessionForAutoReconnect stores the input handlers, and each window CreateSessionWindow
 * builds afterwards gets them, the topology handler and the stored WebAuthn callbacks. Mode
 * switches persist two full-screen flags and update the menu text. Cursor and overlay calls go to
 * every window, WebAuthn dialogs only to the primary one, and UI work is sent through the
 * pre-session controller's main-thread dispatch.
 */
using AppKit;
using CoreGraphics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Helpers;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.Tracker;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.WindowManager;
using WorkSpacesClient.macOS.InSession.InSessionVC;
using WorkSpacesClient.macOS.InSession.InSessionWC;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Mouse;
using WorkSpacesClient.macOS.InSession.ProtocolAdapter;
using WorkSpacesClient.macOS.InSession.Webauthn;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS
{
    /// <summary>
    /// Supplies the macOS half of the base window manager (window creation, screen discovery,
    /// Y-axis flipping) and also serves as the menu target for toggling full screen and sending
    /// Ctrl+Alt+Delete.
    /// </summary>
    public class MacOsWindowManager : WindowManagerBase<InSessionWindowController>, InSession.IMacOsWindowManager, IToggleFullScreenMenuAction, ISendCtrlAltDeleteMenuAction
    {
        /// <summary>
        /// Created in the constructor and kept for the manager's lifetime, because
        /// ExecuteOnMainThread dispatches through it even after the window is closed.
        /// </summary>
        private PreSessionWindowController _preSessionWindowController;

        public ISettingsInteractor Settings => _settingsInteractor;
        /// <summary>
        /// Set by SetupInsession or SetupInsessionForAutoReconnect and cleared by
        /// CleanupSessionAdapters; CreateSessionWindow reads it to decide whether a new window
        /// handles keys.
        /// </summary>
        private KeyboardHandler? _keyboardHandler;
        private MouseEventHandler? _mouseEventHandler;
        private FocusEvent _focusEvent;
        /// <summary>
        /// Points at the view controller of the most recently created window; the transition-view
        /// methods act on it alone.
        /// </summary>
        private InSessionViewController? _insessionViewController;

        // Webauthn Handlers
        private Action<string>? _webauthnHandlerSetPin;
        /// <summary>
        /// The four WebAuthn callbacks are kept here so windows created later get them through
        /// InitializeWebauthn, not just the window that was primary when SetWebauthnHandlers ran.
        /// </summary>
        private Action _webauthnHandlerConfirmRegistration;
        private Action _webauthnHandlerCancelRequest;
        private Action<int> _webauthnHandlerSetSelectedCredential;


        /// <summary>
        /// Owned by this class: CleanupSessionAdapters disposes it before dropping the reference.
        /// </summary>
        private IMacOSKeyboardSyncEventHandler? _keyboardSyncHandler;

        /// <summary>
        /// When true, CreateSessionWindow requires a keyboard handler to be set and throws if none
        /// is.
        /// </summary>
        public bool InSessionKeyboardHandlingEnabled { get; set; }

        public MacOsWindowManager(IInSessionRouter inSessionRouter, IStateManager stateManager, ISettingsInteractor settingsInteractor,
            ProtocolManager protocolManager, MenuInteractor menuInteractor, DialogService dialogService, Common.InSession.DisconnectEvent disconnectEvent,
            FocusEvent focusEvent, ISessionManager sessionManager, InSessionInteractor inSessionInteractor, ConnectAttemptTracker connectAttempt, IResourceManager resourceManager) :
            base(stateManager, inSessionRouter, disconnectEvent, protocolManager, dialogService, settingsInteractor, menuInteractor, sessionManager, inSessionInteractor, connectAttempt, resourceManager)
        {
            _focusEvent = focusEvent;
            _preSessionWindowController = new PreSessionWindowController();
            // When the Disconnecting state is updated to true, a deferred quit request is answered
            // with yes on the main thread so the application can terminate.
            _stateManager.StateChanged += (sender, args) =>
            {
                if (args.UpdatingState == WorkspaceAppState.Disconnecting && args.CurrentStates[WorkspaceAppState.Disconnecting])
                {
                    ExecuteOnMainThread(() =>
                    {
                        NSApplication.SharedApplication.ReplyToApplicationShouldTerminate(true);
                    });
                }
            };
        }

        /// <summary>
        /// Reuses the one pre-session window, swapping only its content controller, then brings it
        /// to the front as key window.
        /// </summary>
        public void PresentPreSessionViewController(NSViewController controller)
        {
            _preSessionWindowController.Window.ContentViewController = controller;
            _preSessionWindowController.Window.MakeKeyAndOrderFront(null);
        }

        protected override void CreateSessionWindow(WindowPosition windowPosition)
        {
            Log.Debug("Creating Window from WindowManager");
            var sessionWindow = new InSessionWindowController(_focusEvent);
            sessionWindow.Window.Title = LocalizedStrings.WINDOW_TITLE;
            // Reads the protocol from the current session, so a session must be active before any
            // window is created.
            sessionWindow.Protocol = _sessionManager.CurrentSession.StreamableResource.Protocol;

            // Setup WebAuthn Handlers when a new window is created
            sessionWindow.InitializeWebauthn(ShowOverlayViewOnAllWindows, HideOverlayViewOnAllWindows, _webauthnHandlerSetPin, _webauthnHandlerConfirmRegistration, _webauthnHandlerSetSelectedCredential, _webauthnHandlerCancelRequest );

            // Added to the list before handlers are wired, so the overlay callbacks passed above
            // already reach this window.
            _sessionWindows.Add(sessionWindow);

            // assign DCV event handlers, unless it'a additional screen and has already been assigned.
            if(sessionWindow.KeyboardHandler == null)
            {
                // The first window should have it's KeyboardHandlingEnabled flag set if in session keyboard handling is enabled.
                if(InSessionKeyboardHandlingEnabled && _keyboardHandler == null)
                    throw new Exception("Keyboard handling is enabled, but keyboard handler is not set.");

                // Keyboard handling follows handler presence: with no handler the window neither
                // handles keys nor holds a handler.
                sessionWindow.KeyboardHandlingEnabled = _keyboardHandler != null;
                sessionWindow.KeyboardHandler = _keyboardHandler;
            }

            if (sessionWindow.TopologyChangedHandler == null)
                sessionWindow.TopologyChangedHandler = _topologyChangedHandler;

            if (sessionWindow.WinManager == null)
                sessionWindow.WinManager = this;

            // The cast assumes the window's content controller is an InSessionViewController and
            // throws InvalidCastException otherwise.
            var inSessionVC = (InSessionViewController)sessionWindow.Window.ContentViewController;
            inSessionVC.SetStreamingViewMouseEventHandler(_mouseEventHandler);

            _insessionViewController = inSessionVC;

            sessionWindow.SetPosition(windowPosition);
            // In windowed mode the streaming view is sized to the saved width and height at origin
            // 0,0; full screen leaves the frame to the full-screen path.
            if (!_settingsInteractor.IsWindowFullScreen)
                inSessionVC.SetStreamingViewFrame(new CGRect(0, 0, windowPosition.Position.Width, windowPosition.Position.Height));

            sessionWindow.ShowWindow(null);
            sessionWindow.Window.MakeKeyAndOrderFront(null);
            // A window created while the DCV adapter reports network jitter shows the overlay at
            // once, like the windows that already exist.
            if(_protocolManager?.GetProtocolAdapter() is MacDcvProtocolAdapter macDcvAdapter && macDcvAdapter.State == ProtocolState.network_jitter)
            {
                sessionWindow.ShowOverlayScreen();
            }
        }

        /// <summary>
        /// Re-attaches the current keyboard, topology and mouse handlers to the first window only;
        /// index 0 throws if no window exists.
        /// </summary>
        protected override void updateSessionWindow()
        {
            var sessionWindow = _sessionWindows[0];
            sessionWindow.KeyboardHandler = _keyboardHandler;
            sessionWindow.TopologyChangedHandler = _topologyChangedHandler;
            var inSessionVC = (InSessionViewController)sessionWindow.Window.ContentViewController;
            inSessionVC.SetStreamingViewMouseEventHandler(_mouseEventHandler);
        }

        /// <summary>
        /// Lists each NSScreen with its index in NSScreen.Screens, a primary flag and an
        /// orientation; an empty screen array yields an empty list.
        /// </summary>
        public override List<LocalScreen> GetScreens()
        {
            var localScreenList = new List<LocalScreen>();

            // Find the screen with origin {0, 0}
            var primaryScreen = NSScreen.Screens.FirstOrDefault(p => p.Frame.X == 0 && p.Frame.Y == 0);
            // With no screen at the origin the first screen becomes primary, so at most one entry
            // is flagged unless the array is empty.
            if (primaryScreen == null)
            {
                Log.Debug("No primary screen found, using first screen");
                primaryScreen = NSScreen.Screens.FirstOrDefault();
            }

            for (int i = 0; i < NSScreen.Screens.Length; ++i)
            {
                var currentScreen = NSScreen.Screens[i];
                // Frame values are truncated to int, so a fractional frame coordinate loses its
                // fraction.
                var rect = new Rectangle((int)currentScreen.Frame.X, (int)currentScreen.Frame.Y, (int)currentScreen.Frame.Width, (int)currentScreen.Frame.Height);
                // Orientation comes from the aspect ratio: 1920x1080 gives Deg0, 1080x1920 gives
                // Deg90, and a square screen gives Deg0.
                localScreenList.Add(new LocalScreen(
                    rect,
                    i,
                    currentScreen == primaryScreen,
                    (rect.Width >= rect.Height) ? ScreenRotation.Deg0 : ScreenRotation.Deg90));
            }

            return localScreenList;
        }

        /// <summary>
        /// Has nothing to clean up on macOS.
        /// </summary>
        public override void cleanUpPopups()
        { }
        public override void EnterFullScreenMode(bool forceTopologyChange = false)
        {
            Log.Debug("Entering full screen mode");

            try
            {

                // Any exception in the steps below is logged and not rethrown, so callers never
                // see a failure.
                _dialogService.CloseAllDialogs();

                List<LocalScreen> screens = GetScreens();
                if (screens.Count == 0)
                {
                    Log.Error("No screens detected");
                    return;
                }

                // The windowed position is saved before the windows are destroyed so
                // EnterSingleWindowMode can restore it later.
                SaveWindowPosition();

                while (_sessionWindows.Count > 0)
                    RemoveWindowAt(_sessionWindows.Count - 1);

                // The list is empty after the loop above, so this creates min(screens, limit)
                // windows: 3 screens with a limit of 2 give 2 windows.
                for (int i = _sessionWindows.Count; i < Math.Min(screens.Count, _protocolManager.SettingsAdapter.MaxNumberOfScreens); ++i)
                    CreateSessionWindow(new WindowPosition(Rectangle.Empty, false));

                _settingsInteractor.SaveIsWindowFullScreen(true);
                _settingsInteractor.SaveIsWindowFullScreenSingleMonitor(false);

                // Windows are matched to screens by index, so window i covers the i-th screen in
                // NSScreen order.
                for (int i = 0; i < _sessionWindows.Count; ++i)
                {
                    var screen = screens[i];
                    _sessionWindows[i].EnterFullScreen(screen);
                    Log.Debug($"Session window [{i}] {screen.Bounds.Left}, {screen.Bounds.Top}, {screen.Bounds.Width}, {screen.Bounds.Height}");
                }

                _menuInteractor.UpdateMenuText(MenuIdentifier.SwitchFullScreen, "LEAVE_FULL_SCREEN");

                // Passing true forces the streaming session to refresh with the new window layout.
                _topologyChangedHandler.TopologyChanged(true); //forceing refreshing streaming session with new topology
            }
            catch (Exception ex)
            {
                Log.Error($"{ex.Message}\n{ex.StackTrace}");
            }
        }

        public override void EnterFullScreenSingleMonitorMode()
        {
            Log.Debug("Loading Session in single monitor Full Screen Mode");

            _dialogService.CloseAllDialogs();
            // Guarantees index 0 exists for the lines that follow.
            if (_sessionWindows.Count == 0)
                CreateSessionWindow(new WindowPosition(Rectangle.Empty, false));

            // Remove extra windows
            for (int i = _sessionWindows.Count - 1; i > 0; --i)
                RemoveWindowAt(i);

            var sessionWindow = _sessionWindows[0];
            sessionWindow.IsPrimary = true;
            // FullScreenPrimary lets this window take a full-screen space of its own.
            sessionWindow.Window.CollectionBehavior = NSWindowCollectionBehavior.FullScreenPrimary;
            sessionWindow.Rotation = (sessionWindow.Window.Frame.Width >= sessionWindow.Window.Frame.Height) ? ScreenRotation.Deg0 : ScreenRotation.Deg90;

            // Currently the session window isn't in fullscreen and we need to toggle that
            if ((_sessionWindows[0].Window.StyleMask & NSWindowStyle.FullScreenWindow) != NSWindowStyle.FullScreenWindow)
            {
                _sessionWindows[0].Window.ToggleFullScreen(null);
            }
            else
                _sessionWindows[0].Window.OrderFrontRegardless();

            // Stores full screen false and single monitor true, which marks this mode separately
            // from the all-monitor one.
            UpdateSingleFullScreenModeSettings();
        }

        public override void EnterSingleWindowMode()
        {
            Log.Debug("Entering windowed mode");

            // Every window is removed and one is recreated at the saved position, rather than
            // resizing an existing full-screen window.
            for (int i = _sessionWindows.Count - 1; i >= 0; --i)
            {
                RemoveWindowAt(i);
            }

            WindowPosition windowPosition = _settingsInteractor.GetWindowPosition();
            CreateSessionWindow(windowPosition);

            UpdateWindowModeSettings();
        }

        public void SetupInsession(KeyboardHandler keyboardManager, MouseEventHandler mouseEventHandler, TopologyChangedHandler topologyChangedHandler, IMacOSKeyboardSyncEventHandler keyboardSyncHandler)
        {
            if (_preSessionWindowController == null)
            {
                // Entering a session requires the pre-session window, which is closed once the
                // session window is shown.
                throw new Exception("Navigating to insession without presession window");
            }

            // Handlers are stored before SetupInSession so any window CreateSessionWindow builds
            // from here on receives them.
            _keyboardHandler = keyboardManager;
            _mouseEventHandler = mouseEventHandler;
            _keyboardSyncHandler = keyboardSyncHandler;
            SetupInSession(topologyChangedHandler);

            // Indexes window 0, so at least one session window must exist once SetupInSession
            // returns.
            _sessionWindows[0].Window.MakeKeyWindow();
        }

        public NSView GetContentViewAt(int index)
        {
            // Casts to InSessionView and indexes the window list, so the index must be in range
            // and the window's content view must be that type.
            return ((InSessionView)_sessionWindows[index].Window.ContentView).GetContentControl();
        }

        /// <summary>
        /// Same handler storage as SetupInsession, but skips the pre-session check and the
        /// key-window step.
        /// </summary>
        public void SetupInsessionForAutoReconnect(KeyboardHandler keyboardManager, MouseEventHandler mouseEventHandler, TopologyChangedHandler topologyChangedHandler, MacOSKeyboardSyncHandler keyboardSyncHandler)
        {
            _keyboardHandler = keyboardManager;
            _mouseEventHandler = mouseEventHandler;
            _keyboardSyncHandler = keyboardSyncHandler;

            SetupInSessionForAutoReconnect(topologyChangedHandler);
        }

        protected override void OnInSessionWindowShown()
        {
            Log.Debug("Hide Presession Window.");
            // The pre-session window is closed without being released, so
            // PresentPreSessionViewController and ExecuteOnMainThread can keep using it.
            _preSessionWindowController.Window.ReleasedWhenClosed = false;
            _preSessionWindowController.Window.Close();
        }

        /// <summary>
        /// Adjust the locatiion of topologies to match windows.
        /// macOS is using Y coordinate for the bottom left. Therefor we need to swap it around
        /// to accommodate for that on the server.
        /// </summary>
        /// <param name="topologies"></param>
        /// <returns></returns>
        protected override List<Topology> AdjustScreenLocationsBasedOnPlatform(List<Topology> topologies)
        {
            // Get the screen with {0, 0} - this is our primary screen. Its Y coordinate is 0. All other screens are adjusted relative to this
            var primaryScreen = topologies.First(s => s.ScreenArea.X == 0 && s.ScreenArea.Y == 0);

            // The flip uses the primary screen's height divided by its DpiY: a primary height of
            // 1800 with DpiY 1 and a screen at Y 200 with height 900 gives Y = 1800 - 1100 = 700.
            for (int i = 0; i < topologies.Count; i++)
            {
                Topology currentTopology = topologies[i];
                // Areas are compared by value, so the primary and any topology with the same
                // rectangle keep their coordinates.
                if (currentTopology.ScreenArea != primaryScreen.ScreenArea)
                {
                    // Only Y changes; X, width and height are carried over from the original area.
                    Rectangle adjustedLocation = new Rectangle(currentTopology.ScreenArea.Location, currentTopology.ScreenArea.Size);
                    adjustedLocation.Y = (int)(primaryScreen.ScreenArea.Height / primaryScreen.DpiY) - (currentTopology.ScreenArea.Y + currentTopology.ScreenArea.Height);
                    currentTopology.ScreenArea = adjustedLocation;
                }
            }
            // Returns the same list instance that was passed in.
            return topologies;
        }

        protected override void CleanupSessionAdapters()
        {
            _keyboardHandler = null;
            _mouseEventHandler = null;
            // The sync handler is disposed because this class owns it; the keyboard and mouse
            // handlers are only dropped.
            _keyboardSyncHandler?.Dispose();
            _keyboardSyncHandler = null;
            base.CleanupSessionAdapters();
        }

        public override void ExecuteOnMainThread(Action action)
        {
            // The action runs later on the main thread, and any exception it throws is logged
            // there instead of reaching the caller.
            _preSessionWindowController.InvokeOnMainThread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Log.Error($"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
                }
            });
        }

        public void SetCursor(NSCursor cursor)
        {
            // Queues one main-thread action per window, each with its own window variable; windows
            // without a window or controller are skipped.
            foreach (InSessionWindowController wc in _sessionWindows)
            {
                ExecuteOnMainThread(() =>
                {
                    var sessionView = (InSessionViewController)wc?.Window?.ContentViewController;
                    if (sessionView != null)
                    {
                        sessionView.SetCursor(cursor);
                    }
                });
            }
        }

        public void HideCursorIfNeeded()
        {
            // Stops after the first window whose view has the cursor, so NSCursor.Hide runs at
            // most once per call; AppKit matches each Hide with an Unhide.
            foreach (InSessionWindowController wc in _sessionWindows)
            {
                var sessionView = (InSessionViewController)wc?.Window?.ContentViewController;
                if (sessionView != null)
                {
                    if (sessionView.View != null && sessionView.View.HasCursor)
                    {
                        NSCursor.Hide();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the cursor image and its hot spot (hotX, hotY) to every session window
        /// unchanged.
        /// </summary>
        public void SetCursor(CGImage cgImage, int width, int height, uint hotX, uint hotY)
        {
            foreach (InSessionWindowController wc in _sessionWindows)
            {
                wc.SetCursor(cgImage, width, height, hotX, hotY);
            }
        }

        /// <summary>
        /// Restores the standard cursor in every session window.
        /// </summary>
        public void SetDefaultCursor()
        {
            foreach (InSessionWindowController wc in _sessionWindows)
            {
                wc.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Both paths may run: the base class's ctrlAltDelHanlder if set, then the keyboard handler
        /// if one is attached.
        /// </summary>
        public void SendCtrlAltDelete()
        {
            ctrlAltDelHanlder?.Invoke();
            _keyboardHandler?.SendCtrlAltDelete();
        }

        /// <summary>
        /// Windowed mode stores both full-screen flags as false, and the first window, if any,
        /// becomes primary.
        /// </summary>
        public void UpdateWindowModeSettings()
        {
            if (_sessionWindows.Any())
                _sessionWindows[0].IsPrimary = true;

            _settingsInteractor.SaveIsWindowFullScreen(false);
            _settingsInteractor.SaveIsWindowFullScreenSingleMonitor(false);
            UpdateFullScreenMenuText();
        }

        /// <summary>
        /// The two flags cover three modes: windowed (false, false), all-monitor full screen (true,
        /// false) and single-monitor full screen (false, true).
        /// </summary>
        public void UpdateSingleFullScreenModeSettings()
        {
            _settingsInteractor.SaveIsWindowFullScreen(false);
            _settingsInteractor.SaveIsWindowFullScreenSingleMonitor(true);
            _menuInteractor.UpdateMenuText(MenuIdentifier.SwitchFullScreen, "LEAVE_FULL_SCREEN");
        }

        /// <summary>
        /// Returns the index of the first window flagged primary, or -1 when none is, which the
        /// WebAuthn methods treat as "do nothing".
        /// </summary>
        private int GetPrimarySessionWindow()
        {
            for (int i = 0; i < _sessionWindows.Count; ++i)
            {
                if (_sessionWindows[i].IsPrimary)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Passed to each window through InitializeWebauthn, so any window can dim the background
        /// of every session window.
        /// </summary>
        public void ShowOverlayViewOnAllWindows()
        {
            for (int i = 0; i < _sessionWindows.Count; ++i)
            {
                _sessionWindows[i].InSessionViewController.DisableBackground();
            }
        }

        /// <summary>
        /// Undoes ShowOverlayViewOnAllWindows on every session window.
        /// </summary>
        public void HideOverlayViewOnAllWindows()
        {
            for (int i = 0; i < _sessionWindows.Count; ++i)
            {
                _sessionWindows[i].InSessionViewController.EnableBackground();
            }
        }

        /// <summary>
        /// Acts on the most recently created window's view controller, which is unset until
        /// CreateSessionWindow has run.
        /// </summary>
        public void CloseInsessionTransitionView()
        {
            _insessionViewController.CloseInsessionTransitionView();
        }

        /// <summary>
        /// Like CloseInsessionTransitionView, reaches only the latest window's view controller.
        /// </summary>
        public void UpdateInSessionTransitionViewMessage(string message)
        {
            _insessionViewController.UpdateInSessionTransitionViewMessage(message);
        }

        public void SetWebauthnHandlers(
            Action<string> pinHandler,
            Action confirmationHandler,
            Action<int> setCredentialHandler,
            Action cancelRequestHandler)
        {
            // Stored first so windows created later get the same handlers through
            // CreateSessionWindow.
            _webauthnHandlerSetPin = pinHandler;
            _webauthnHandlerCancelRequest = cancelRequestHandler;
            _webauthnHandlerConfirmRegistration = confirmationHandler;
            _webauthnHandlerSetSelectedCredential = setCredentialHandler;

            // Existing windows are updated only if one is primary; the others keep whatever
            // handlers they were created with.
            int primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].SetWebauthnHandlers(
                    _webauthnHandlerSetPin,
                    _webauthnHandlerConfirmRegistration,
                    _webauthnHandlerSetSelectedCredential,
                    _webauthnHandlerCancelRequest);
            }
        }

        /// <summary>
        /// Each WebAuthn dialog opens only on the primary window and is silently skipped when no
        /// window is primary.
        /// </summary>
        public void ShowWebauthnPinSetupDialog()
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].ShowWebauthnPinSetupDialog();
            }
        }

        public void ShowWebauthnTouchRequestDialog(TouchRequestType touchRequestType, string relayingParty)
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].ShowWebauthnTouchRequestDialog(touchRequestType, relayingParty);
            }
        }

        /// <summary>
        /// attempts_remaining is passed through as is for the primary window's PIN dialog.
        /// </summary>
        public void ShowWebauthnPinRequestDialog(bool retry, UInt64 attempts_remaining)
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].ShowWebauthnPinRequestDialog(retry, attempts_remaining);
            }
        }

        public void ShowWebauthnConfirmationRequestDialog(string username, string relayingParty)
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].ShowWebauthnConfirmationDialog(username, relayingParty);
            }
        }

        public void ShowWebauthnCredentialSelectionDialog(string[] userProfiles, string relayingParty)
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].ShowWebauthnCredentialSelectionDialog(userProfiles, relayingParty);
            }
        }

        /// <summary>
        /// Closes the current WebAuthn request on the primary window, following the same skip rule
        /// as the dialogs.
        /// </summary>
        public void WebauthnCompleteOperation()
        {
            var primaryIndex = GetPrimarySessionWindow();
            if (primaryIndex > -1)
            {
                _sessionWindows[primaryIndex].CompleteWebauthnRequest();
            }
        }

        /// <summary>
        /// The menu action forwards to the base class's ToggleFullScreenMode.
        /// </summary>
        void IToggleFullScreenMenuAction.ToggleFullScreenMode()
        {
            ToggleFullScreenMode();
        }
    }
}
