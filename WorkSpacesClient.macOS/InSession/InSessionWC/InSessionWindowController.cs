/*
 * Controls one streaming session window. It builds the content view controller, acts as the
 * window's delegate, and implements IStreamingWindow so session code can drive the cursor, image
 * buffer, overlay, transition view, position and Webauthn dialogs. Window notifications arrive
 * through the exported delegate methods: resize and screen changes request a new topology,
 * becoming key installs a local keyboard monitor that routes keys to KeyboardHandler, and
 * resigning key removes that monitor. Closing a full-screen window takes two steps: _closing is
 * set and full screen is toggled off, and DidExitFullScreen then closes and disposes.
 */
using System;
using System.Drawing;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.WindowManager;
using WorkSpacesClient.macOS.InSession.InSessionVC;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Webauthn;
using WorkSpacesClient.Common.Constants;

namespace WorkSpacesClient.macOS.InSession.InSessionWC
{
    [Register ("InSessionWindowController")]
    public class InSessionWindowController : NSWindowController, INSWindowDelegate, IStreamingWindow
    {
        /// <summary>
        /// The default rectangle is treated as "no cached value" by the LocalCachedWindowDimensions
        /// getter.
        /// </summary>
        private Rectangle _localCachedWindowDimensions;
        /// <summary>
        /// Notified of focus gain and loss in DidBecomeKey and DidResignKey. It may be null,
        /// because both calls use ?.
        /// </summary>
        private FocusEvent _focusEvent;

        /// <summary>
        /// Together with a non-null KeyboardHandler, this flag decides whether focus changes
        /// install the keyboard monitor and publish focus events.
        /// </summary>
        public bool KeyboardHandlingEnabled { get; internal set; }
        /// <summary>
        /// Created in Initialise and installed as the window's content view controller; most view
        /// work below is forwarded to it.
        /// </summary>
        public InSessionViewController InSessionViewController { get; set; }
        public TopologyChangedHandler TopologyChangedHandler { get; set; }
        public KeyboardHandler KeyboardHandler { get; set; }

        /// <summary>
        /// Token returned when the local keyboard monitor is added, kept so DidResignKey can remove
        /// that same monitor.
        /// </summary>
        private NSObject _keyboardEventHandler;

        /// <summary>
        /// The full-screen, close and SetPosition paths use this without a null check, so it must
        /// be set before they run.
        /// </summary>
        public IMacOsWindowManager WinManager { get; set; }

        private WebauthnHandler _webAuthnHandler;
        public Protocols Protocol { get; set; }
        /// <summary>
        /// Set as soon as a close begins, so that DidExitFullScreen finishes the close once the
        /// full-screen exit completes.
        /// </summary>
        private bool _closing;
        private string _transitionViewText;

        /// <summary>
        /// Accessing Window loads the named nib, so the window exists by the time Initialise uses
        /// it.
        /// </summary>
        public InSessionWindowController (FocusEvent focusEvent) : base ("InSessionWindow")
        {
            _focusEvent = focusEvent;
            Initialise();
        }

        private void Initialise()
        {
            InSessionViewController = new InSessionViewController();
            // Held through a WeakReference, so the view controller does not keep this controller
            // alive; Dispose sets it back to null.
            InSessionViewController.WindowDelegate = new WeakReference(this);
            Window.ContentViewController = InSessionViewController;
            
            // The controller itself takes first responder, which AcceptsFirstResponder allows.
            // Setting the delegate below routes the exported window notifications to this object.
            Window.MakeFirstResponder(this);
            Window.AccessibilityLabel = AutomationIds.SessionWindow;
            Window.Delegate = this;
            Window.TabbingMode = NSWindowTabbingMode.Disallowed;
        }

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
        }

        /// <summary>
        /// The cast requires the nib's window to be an InSessionWindow.
        /// </summary>
        public new InSessionWindow Window {
            get { return (InSessionWindow)base.Window; }
        }

        /// <summary>
        /// Proxies the streaming view. While the view or streaming view is missing, reads return an
        /// empty rectangle and writes are dropped.
        /// </summary>
        public Rectangle AgentPerceivedWindowDimensions
        {
            get { return InSessionViewController.View?.StreamingView != null ? InSessionViewController.View.StreamingView.AgentPerceivedWindowDimensions : new Rectangle(0, 0, 0, 0); }
            set
            {
                if (InSessionViewController.View?.StreamingView != null)
                {
                    InSessionViewController.View.StreamingView.AgentPerceivedWindowDimensions = value;
                }
            }
        }

        public Rectangle LocalCachedWindowDimensions
        {
            get
            {
                // Example: after SetCursor-style resets leave the default here, the getter
                // converts GetLocation's current rectangle instead of returning a stale cache.
                if (_localCachedWindowDimensions == default(Rectangle))
                {
                    Log.Debug("Using non-cached location due to mutliple resize actions");
                    return GetLocation().ToRectangle();
                }
                return _localCachedWindowDimensions;
            }
            set
            {
                _localCachedWindowDimensions = value;
            }
        }

        /// <summary>
        /// Uses the same null-guarded proxy as AgentPerceivedWindowDimensions. SetCursor divides
        /// these two sizes to scale the cursor.
        /// </summary>
        public Rectangle LocalImageDimension
        {
            get { return InSessionViewController.View?.StreamingView != null ? InSessionViewController.View.StreamingView.LocalImageDimension : new Rectangle(0, 0, 0, 0); }
            set
            {
                if (InSessionViewController.View?.StreamingView != null)
                {
                    InSessionViewController.View.StreamingView.LocalImageDimension = value;
                }
            }
        }

        /// <summary>
        /// IsPrimary and Rotation are copied from the LocalScreen passed to EnterFullScreen.
        /// </summary>
        public bool IsPrimary { get; set; }
        public ScreenRotation Rotation { get; set; }

        #region INSWindowDelegate functions

        /// <summary>
        /// The proposed options are ignored: full screen always hides the Dock and auto-hides the
        /// menu bar and toolbar.
        /// </summary>
        [Export ("window:willUseFullScreenPresentationOptions:")]
        public NSApplicationPresentationOptions UseFullScreenPresentationOptions (NSWindow window, NSApplicationPresentationOptions proposedOptions)
        {
            var options = NSApplicationPresentationOptions.HideDock |
                NSApplicationPresentationOptions.AutoHideMenuBar |
                NSApplicationPresentationOptions.FullScreen |
                NSApplicationPresentationOptions.AutoHideToolbar;
            return options;
        }

        [Export ("windowDidFailToEnterFullScreen:")]
        public void DidFailToEnterFullScreen (NSWindow window)
        {
            Log.Error($"Window Failed To Enter Full Screen");
        }

        /// <summary>
        /// If settings already say full screen, nothing changes. Otherwise the current window
        /// position is saved before the settings switch to single full-screen mode.
        /// </summary>
        [Export ("windowWillEnterFullScreen:")]
        public void WillEnterFullScreen (NSNotification notification)
        {
            if (WinManager.Settings.IsWindowFullScreen)
            {
                return;
            }
            WinManager.SaveWindowPosition();
            WinManager.UpdateSingleFullScreenModeSettings();
        }

        /// <summary>
        /// Once the exit animation has finished, the window is torn down if a close is in progress
        /// or the settings still say full screen. Otherwise the user simply left full screen, and
        /// the settings return to windowed mode.
        /// </summary>
        [Export ("windowDidExitFullScreen:")]
        public void DidExitFullScreen (NSNotification notification)
        {
            if (_closing )
            {
                Window.Close();
                Close();
                Dispose();
            }
            else if (WinManager.Settings.IsWindowFullScreen)
            {
                Window.Close();
                Close();
                Dispose();
            }
            else
            {
                Log.Debug("Window exited Full Screen");
                WinManager.UpdateWindowModeSettings();
            }
        }

        /// <summary>
        /// The transition view is given the new content bounds so it keeps covering the whole view
        /// after the resize.
        /// </summary>
        [Export ("windowDidResize:")]
        public void DidResize (NSNotification notification)
        {
            TopologyChangedHandler?.TopologyChanged(false);
            if (InSessionViewController?.InSessionTransitionView != null)
            {
                InSessionViewController.InSessionTransitionView.Frame = InSessionViewController.View.Bounds;
            }
        }

        /// <summary>
        /// Caps the window size at the new screen's full frame, then asks for a new topology;
        /// nothing happens if the window has no screen.
        /// </summary>
        [Export ("windowDidChangeScreen:")]
        public void DidChangeScreen (NSNotification notification)
        {
            if (Window?.Screen != null)
            {
                Window.MaxSize = Window.Screen.Frame.Size;
                Log.Debug("Window changed screen. Requesting new topology");
                TopologyChangedHandler?.TopologyChanged(false);
            }
        }
        
        /// <summary>
        /// When keyboard handling is off or there is no KeyboardHandler, the change is only logged;
        /// no monitor is added and no focus event is published.
        /// </summary>
        [Export ("windowDidBecomeKey:")]
        public void DidBecomeKey (NSNotification notification)
        {
            if (!ShouldHandleKeyboardEvents()) {
                Log.Debug("windowDidBecomeKey: Window got focus.");
                return;
            }
            Log.Debug("Setting up keyboard monitor and publishing focus event");
            // A local monitor sees this application's key events before they are dispatched. A
            // null return from HandleKeyboardMonitorEvent consumes the event, while returning the
            // event lets it continue.
            _keyboardEventHandler = NSEvent.AddLocalMonitorForEventsMatchingMask(NSEventMask.KeyDown | NSEventMask.KeyUp | NSEventMask.FlagsChanged, (nsEvent) =>
            {
                return HandleKeyboardMonitorEvent(nsEvent);
            });
            KeyboardHandler.UnpressModifiersOnFocus();
            _focusEvent?.PublishGotFocus();
        }

        private bool ShouldHandleKeyboardEvents() {
            return KeyboardHandlingEnabled && KeyboardHandler != null;
        }

        [Export ("windowDidResignKey:")]
        public void DidResignKey (NSNotification notification)
        {
            if (!ShouldHandleKeyboardEvents()) {
                Log.Debug("windowDidResignKey: Window lost focus.");
                return;
            }
            Log.Debug("Removing keyboard monitor and publishing focus lost event");
            // Each DidBecomeKey adds a new monitor, so this removal must pair with it; otherwise
            // monitors would accumulate across focus changes and keys would be handled more than
            // once.
            if (_keyboardEventHandler != null)
            {
                NSEvent.RemoveMonitor (_keyboardEventHandler);
                _keyboardEventHandler = null;
            }
            _focusEvent?.PublishLostFocus();
        }

        /// <summary>
        /// Saves the position and marks closing before handing this controller to
        /// WinManager.CloseWindow. Returning true lets AppKit go on to close the window.
        /// </summary>
        [Export ("windowShouldClose:")]
        public bool WindowShouldClose (NSWindow sender)
        {
            Log.Debug($"WindowShouldClose");
            WinManager.SaveWindowPosition();
            _closing = true;
            WinManager.CloseWindow(this);
            return true;
        }

        #endregion

        public override bool AcceptsFirstResponder ()
        {
            return true;
        }

        /// <summary>
        /// Reached from HandleKeyboardMonitorEvent only for key-down events that are not passed on
        /// to the application.
        /// </summary>
        public void HandleKeyDown (NSEvent nsEvent)
        {
            if (!(bool)InSessionViewController?.OverlayView.Hidden) // Overlay view is visible, ignore keypresses
                return;
            KeyboardHandler?.KeyDown(nsEvent);
        }

        public void HandleFlagsChanged (NSEvent nsEvent)
        {
            if (!(bool)InSessionViewController?.OverlayView.Hidden) // Overlay view is visible, ignore keypresses
                return;
            // The handler receives the raw modifier flag bits, not the event.
            KeyboardHandler?.FlagsChanged((ulong)nsEvent.ModifierFlags);
        }

        public void HandleKeyUp (NSEvent nsEvent)
        {
            if (!(bool)InSessionViewController?.OverlayView.Hidden) // Overlay view is visible, ignore keypresses
                return;
            KeyboardHandler?.KeyUp(nsEvent);
        }        

        /// <summary>
        /// Any Webauthn request is cancelled first. In full screen, closing waits: toggling out of
        /// full screen leads to DidExitFullScreen, which sees _closing and then closes and
        /// disposes. Otherwise the window closes and is disposed straight away.
        /// </summary>
        public void CloseWindow()
        {
            CancelOngoingWebauthnRequest();

            _closing = true;
            if (Window.StyleMask.HasFlag(NSWindowStyle.FullScreenWindow))
            {
                Window.ToggleFullScreen(null);
            }
            else
            {
                Window.Close();
                Close();
                Dispose();
            }            
        }

        /// <summary>
        /// Only stored. The explicit IStreamingWindow.SetTransitionViewText writes it through this
        /// property.
        /// </summary>
        public string TransitionViewText
        {
            get => _transitionViewText;
            set => _transitionViewText = value;
        }

        void IStreamingWindow.SetTransitionViewText(string text)
        {
            this.TransitionViewText = text;
        }

        /// <summary>
        /// The collection behaviour must allow full screen before ToggleFullScreen is called. The
        /// frame is set first so the streaming view can be sized from the new content bounds,
        /// falling back to the screen bounds when ContentView is null.
        /// </summary>
        public void EnterFullScreen(LocalScreen screen)
        {
            Window.CollectionBehavior = NSWindowCollectionBehavior.FullScreenPrimary;
            Window.SetFrame(new CGRect(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height), true, false);
            if (InSessionViewController.View?.StreamingView != null)
            {
                InSessionViewController.View.StreamingView.Frame = Window.ContentView != null ? Window.ContentView.Bounds : screen.Bounds;
            }
            var zoomButton = Window.StandardWindowButton(NSWindowButton.ZoomButton);
            zoomButton.Hidden = true;
            var trafficLightButton = Window.StandardWindowButton(NSWindowButton.MiniaturizeButton);
            trafficLightButton.Hidden = true;

            // ToggleFullScreen flips the current state, so this guard stops an already full-screen
            // window from being toggled back out.
            if (!Window.StyleMask.HasFlag(NSWindowStyle.FullScreenWindow))
            {
              Window.ToggleFullScreen(null);
            }
            Window.MakeKeyAndOrderFront(null);
            IsPrimary = screen.IsPrimary;
            Rotation = screen.Rotation;
        }

        public void ExitFullScreen()
        {
            if (Window.StyleMask.HasFlag(NSWindowStyle.FullScreenWindow))
            {
                Window.ToggleFullScreen(null);
            }
            // When windowed, the maximum size is the screen's visible frame rather than the full
            // frame used in DidChangeScreen.
            Window.MaxSize = Window.Screen.VisibleFrame.Size;
            var zoomButton = Window.StandardWindowButton(NSWindowButton.ZoomButton);
            zoomButton.Hidden = false;
            var trafficLightButton = Window.StandardWindowButton(NSWindowButton.MiniaturizeButton);
            trafficLightButton.Hidden = false;
            Window.MakeKeyAndOrderFront(null);
        }

        /// <summary>
        /// In full screen this reports the screen frame, with the origin truncated to int. In a
        /// window it reports only the content size at a zero origin; for example, a 1280x800
        /// content view gives (0, 0, 1280, 800).
        /// </summary>
        public DoubleRectangle GetLocation()
        {
            if (Window.StyleMask.HasFlag(NSWindowStyle.FullScreenWindow))
            {
                return new DoubleRectangle((int)Window.Screen.Frame.X, (int)Window.Screen.Frame.Y, Window.Screen.Frame.Width, Window.Screen.Frame.Height);
            }
            return new DoubleRectangle(0, 0, Window.ContentView.Frame.Width, Window.ContentView.Frame.Height);
        }

        public void SetCursor(CGImage cgImage, int width, int height, uint hotX, uint hotY)
        {
            // Until the agent size is known, the cursor is left unchanged, which also avoids
            // dividing by zero below.
            if (AgentPerceivedWindowDimensions.Width == 0 || AgentPerceivedWindowDimensions.Height == 0)
                return;
            // Scales the remote cursor by the ratio of local to agent size. Example: local
            // 2560x1440 and agent 1280x720 give factors 2 and 2, so a 32x32 cursor with hot spot
            // (4,6) becomes 64x64 with hot spot (8,12).
            var sizeFactorX = (double)LocalImageDimension.Width / AgentPerceivedWindowDimensions.Width;
            var sizeFactorY = (double)LocalImageDimension.Height / AgentPerceivedWindowDimensions.Height;
            var cursorWidth = width * sizeFactorX;
            var cursorHeight = height * sizeFactorY;
            var adjustedHotX = hotX * sizeFactorX;
            var adjustedHotY = hotY * sizeFactorY;
            // The NSImage is disposed when the block ends, after the NSCursor built from it has
            // been passed to the view controller.
            using (var nsImage = new NSImage(cgImage, new CoreGraphics.CGSize(cursorWidth, cursorHeight)))
            {
                var cursor = new NSCursor(nsImage, new CoreGraphics.CGPoint(adjustedHotX, adjustedHotY));
                InSessionViewController?.SetCursor(cursor);
            }
        }

        public void SetCursor(NSCursor cursor)
        {
            InSessionViewController?.SetCursor(cursor);
        }

        public void SetDefaultCursor()
        {
            SetCursor(NSCursor.ArrowCursor);
        }

        /// <summary>
        /// When a container exists, showing the overlay also brings the streaming view back in
        /// place of the container; HideOverlayScreen reverses both steps.
        /// </summary>
        public void ShowOverlayScreen()
        {
            InSessionViewController.ShowOverlayView();
            var containerView = InSessionViewController.View;
            if (containerView?.DcvContainer != null)
            {
                containerView.ShowStreamingView();
            }
        }

        public void HideOverlayScreen()
        {
            InSessionViewController.HideOverlayView();
            var containerView = InSessionViewController.View;
            if (containerView?.DcvContainer != null)
            {
                containerView.ShowDcvContainer();
            }
        }

        public void ResetImageSource()
        {
            throw new NotImplementedException("MacOS must always receive an image beffer, not reset it");
        }

        public void SetImageBuffer(IntPtr intptr)
        {
            InSessionViewController.SetStreamingViewImageBuffer(intptr);
        }

        public IntPtr GetImagePointer()
        {
            return InSessionViewController.GetStreamingViewImageBuffer();
        }

        /// <summary>
        /// Resizes the streaming view to the drawing size at origin 0,0, then updates its buffer to
        /// match.
        /// </summary>
        public void SetDrawingAreaSize(int width, int height)
        {
            InSessionViewController.SetStreamingViewFrame(new CoreGraphics.CGRect(0,0, width, height));
            InSessionViewController.UpdateStreamingViewBuffer();
        }

        /// <summary>
        /// The dirty rectangle is ignored and the whole streaming view is refreshed.
        /// </summary>
        public void UpdateDirtyArea(Rectangle? dirtyRectangle)
        {
            InSessionViewController.RefreshStreamingView();
        }

        /// <summary>
        /// Only key-down events can be passed on to the application. Key down, key up and
        /// flags-changed events that are handled return null, which consumes them. Unexpected types
        /// are logged and returned unchanged.
        /// </summary>
        public NSEvent HandleKeyboardMonitorEvent(NSEvent nsEvent)
        {
            if (nsEvent.Type == NSEventType.KeyDown)
            {
                if (ShouldDelegateToApplication(nsEvent)) 
                {
                    Log.Info("delegate keyDown event to application");
                    return nsEvent;
                }
                HandleKeyDown(nsEvent);
            }
            else if (nsEvent.Type == NSEventType.KeyUp)
            {
                HandleKeyUp(nsEvent);
            }
            else if (nsEvent.Type == NSEventType.FlagsChanged)
            {
                HandleFlagsChanged(nsEvent);
            }
            else
            {
                Log.Error($"Invalid type for keyboard event handling: {nsEvent.Type}");
                return nsEvent;
            }
            return null;
        }

        private bool ShouldDelegateToApplication(NSEvent nsEvent)
        {
            // Command-Q, the standard quit shortcut, is passed to the application. When
            // KeyboardHandler is null, every key down is passed on as well.
            return (nsEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.Q && ((ulong)nsEvent.ModifierFlags & (ulong)NSEventModifierMask.CommandKeyMask) > 0) ||  KeyboardHandler == null;
        }

		public WindowPosition GetPosition()
		{
            // The frame values are truncated to whole points, and the second WindowPosition
            // argument is false on every call.
            var rect = new Rectangle((int) Window.Frame.Left, (int) Window.Frame.Top, (int) Window.Frame.Width, (int) Window.Frame.Height);
            return new WindowPosition(rect, false);
		}

		public void SetPosition(WindowPosition windowPosition)
		{
            // The position is applied only if WinManager accepts it against the current frames of
            // all screens; otherwise the window stays where it is.
            var screenFrames = NSScreen.Screens.Select(c => new Rectangle((int) c.Frame.X, (int) c.Frame.Y, (int) c.Frame.Width, (int) c.Frame.Height)).ToList();
            var isPositionValid = WinManager.IsPositionValid(screenFrames, windowPosition.Position, true);
            if (isPositionValid)
            {
                Window.SetFrame(new CGRect(windowPosition.Position.Left, windowPosition.Position.Top, windowPosition.Position.Width, windowPosition.Position.Height), false);
            }
        }

        public void SetTrasitionViewVisbility(bool visibility)
        {
            // InSessionTransitionView must exist. When a container is present, showing the
            // transition view switches to the streaming view. Hiding it switches back to the
            // container only when the overlay is hidden too, so a visible overlay keeps the
            // streaming view on screen.
            InSessionViewController.InSessionTransitionView.ShouldShow = visibility;
            Log.Debug($"Setting transition view's visibility to {visibility}");

            var containerView = InSessionViewController.View;
            if (containerView?.DcvContainer != null)
            {
                Log.Debug($"WSP container is present.");

                if (visibility)
                {
                    containerView.ShowStreamingView();
                }
                else if (InSessionViewController.OverlayView.Hidden)
                {
                    containerView.ShowDcvContainer();
                }
            }
        }

        /// <summary>
        /// Clears the window's delegate and the view controller's back-reference, then disposes the
        /// view controller and finally the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Window != null && Window.Delegate != null)
            {
                Window.Delegate = null;
            }
            if (InSessionViewController != null)
            {
                InSessionViewController.WindowDelegate = null;
                InSessionViewController.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both DPI getters return the backing scale factor, for example 2.0 on a 2x display,
        /// rather than dots per inch, and they return the same value for X and Y.
        /// </summary>
        public double GetXDpi()
        {
            return Window.BackingScaleFactor;
        }

        public double GetYDpi()
        {
            return Window.BackingScaleFactor;
        }

        public void CloseInsessionTransitionView()
        {
            InSessionViewController?.CloseInsessionTransitionView();
        }
        public void UpdateInSessionTransitionViewMessage(string message)
        {
            InSessionViewController?.UpdateInSessionTransitionViewMessage(message);
        }

        #region Webauth

        /// <summary>
        /// Webauthn is set up only when Protocol is not Protocols.NICEDCV. The window is attached
        /// before the overlay and request handlers are registered. Without this setup,
        /// _webAuthnHandler stays null and every Webauthn method below does nothing, since each one
        /// uses ?.
        /// </summary>
        public void InitializeWebauthn(Action showOverlay, Action hideOverlay, Action<string> pinHandler, Action confirmationHandler, Action<int> setCredentialHandler, Action cancelRequestHandler)
        {
			if (Protocol != Protocols.NICEDCV)
            {
                _webAuthnHandler = new WebauthnHandler();
                _webAuthnHandler.SessionWindow = Window;
                SetOverlaysForWebauthn(showOverlay, hideOverlay);
                SetWebauthnHandlers(pinHandler, confirmationHandler, setCredentialHandler, cancelRequestHandler);
			}
        }

        /// <summary>
        /// Called by CloseWindow before the window closes; it does nothing when Webauthn was never
        /// initialised.
        /// </summary>
        private void CancelOngoingWebauthnRequest()
        {
            _webAuthnHandler?.CancelOperation();
        }

        public void SetOverlaysForWebauthn(Action showOverlay, Action hideOverlay)
        {
            _webAuthnHandler?.SetOverlayHandlers(showOverlay, hideOverlay);
        }

        public void SetWebauthnHandlers(Action<string> pinHandler, Action confirmationHandler, Action<int> setCredentialHandler, Action cancelRequestHandler)
        {
            _webAuthnHandler?.SetRequestHandlers(pinHandler, confirmationHandler, setCredentialHandler, cancelRequestHandler);
        }

        public void ShowWebauthnTouchRequestDialog(TouchRequestType touchRequestType, string relayingParty)
        {
            _webAuthnHandler?.DisplayTouchRequests(touchRequestType, relayingParty);
        }

        public void ShowWebauthnPinRequestDialog(bool retry, ulong attemptsRemaining)
        {
            _webAuthnHandler?.DisplayPinDialog(retry, attemptsRemaining);
        }

        public void ShowWebauthnPinSetupDialog()
        {
            _webAuthnHandler?.DisplayPinSetupDialog(NSAlertStyle.Informational);
        }

        public void ShowWebauthnConfirmationDialog(string username, string relayingParty)
        {
            _webAuthnHandler?.DisplayConfirmationDialog(username, relayingParty);
        }

        public void ShowWebauthnCredentialSelectionDialog(string[] userProfiles, string relayingParty)
        {
            _webAuthnHandler?.DisplayCredentialSelectionDialog(userProfiles, relayingParty);
        }

        /// <summary>
        /// Like the other Webauthn calls, this does nothing if InitializeWebauthn skipped setup.
        /// </summary>
        public void CompleteWebauthnRequest()
        {
            _webAuthnHandler?.CompleteRequest();
        }
        #endregion
    }
}
