// Stand-in for Apple's AppKit binding (.NET for macOS): the application object; Main plays the main nib (the AppDelegate and a main menu) and runs the main loop.
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public interface INSApplicationDelegate
    {
    }

    public class NSApplicationDelegate : NSObject, INSApplicationDelegate
    {
        public virtual void WillFinishLaunching(NSNotification notification)
        {
        }

        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }

        public virtual void WillTerminate(NSNotification notification)
        {
        }

        public virtual void ScreenParametersChanged(NSNotification notification)
        {
        }

        public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) => NSApplicationTerminateReply.Now;

        public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) => false;
    }

    public class NSApplication : NSResponder
    {
        const int ModalResponseStop = -1000;
        static readonly object _sharedLock = new object();
        static NSApplication _shared;
        NSApplicationDelegate _delegate;
        NSWindow _keyWindow;
        bool _terminateLater;
        bool _terminated;
        int _modalSessions;

        NSApplication()
        {
        }

        public static NSApplication SharedApplication
        {
            get
            {
                lock (_sharedLock)
                {
                    return _shared ??= new NSApplication();
                }
            }
        }

        // The main menu.
        public override NSMenu Menu { get; set; } = new NSMenu();

        // The visible windows, the key window last.
        internal List<NSWindow> Windows { get; } = new List<NSWindow>();

        internal NSWindow KeyWindow => _keyWindow;

        public static void Init() => _ = SharedApplication;

        public static void Main(string[] args)
        {
            var app = SharedApplication;
            var delegateType = Nib.Lookup("AppDelegate", typeof(NSApplicationDelegate))
                ?? throw new InvalidOperationException("No NSApplicationDelegate is registered as \"AppDelegate\".");
            app._delegate = (NSApplicationDelegate)Activator.CreateInstance(delegateType, true);
            app.Menu.AddItem(new NSMenuItem(delegateType.Assembly.GetName().Name) { Submenu = new NSMenu() });
            MainLoop.Idle = StandInConsole.Refresh;
            MainLoop.Post(() =>
            {
                app._delegate.WillFinishLaunching(NSNotification.FromName("NSApplicationWillFinishLaunchingNotification", app));
                app._delegate.DidFinishLaunching(NSNotification.FromName("NSApplicationDidFinishLaunchingNotification", app));
                StandInConsole.Refresh();
                StandInConsole.StartReading();
            });
            MainLoop.Run();
            app._delegate.WillTerminate(NSNotification.FromName("NSApplicationWillTerminateNotification", app));
        }

        /// <summary>
        /// When the answer is Now, this stub stops the main loop and returns to the caller, so Main
        /// sends WillTerminate afterwards. AppKit's terminate: ends the process itself and does not
        /// return.
        /// </summary>
        public void Terminate(NSObject sender)
        {
            switch (_delegate?.ApplicationShouldTerminate(this) ?? NSApplicationTerminateReply.Now)
            {
                case NSApplicationTerminateReply.Now:
                    Stop();
                    break;
                case NSApplicationTerminateReply.Later:
                    _terminateLater = true;
                    break;
            }
        }

        public void ReplyToApplicationShouldTerminate(bool shouldTerminate)
        {
            if (_terminateLater)
            {
                _terminateLater = false;
                if (shouldTerminate)
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// Empty in this stub. In AppKit, this call brings the application to the front.
        /// </summary>
        public void ActivateIgnoringOtherApps(bool flag)
        {
        }

        public nint RunModalForWindow(NSWindow theWindow)
        {
            _modalSessions++;
            try
            {
                theWindow.Show(true);
                StandInConsole.Refresh();
                MainLoop.Run();
            }
            finally
            {
                _modalSessions--;
            }
            ContinueTerminating();
            return ModalResponseStop;
        }

        public void StopModal()
        {
            if (_modalSessions > 0)
            {
                MainLoop.Stop();
            }
        }

        // With no target the action goes to the key window's first responder; true when the receiver implements it.
        public bool SendAction(Selector theAction, NSObject theTarget, NSObject sender) =>
            Runtime.TryInvoke(theTarget ?? _keyWindow?.FirstResponder, theAction.Name, out _, sender);

        // A key event goes through the local monitors, then to the key window: a key down to its views as a key equivalent
        // first, then to its first responder.
        internal void SendKeyEvent(NSEvent theEvent)
        {
            theEvent = NSEvent.Monitored(theEvent);
            if (theEvent == null || _keyWindow == null)
            {
                return;
            }
            if (theEvent.Type == NSEventType.KeyDown && _keyWindow.ContentView?.PerformKeyEquivalent(theEvent) != true)
            {
                _keyWindow.FirstResponder?.KeyDown(theEvent);
            }
            else if (theEvent.Type == NSEventType.KeyUp)
            {
                _keyWindow.FirstResponder?.KeyUp(theEvent);
            }
        }

        /// <summary>
        /// In this stub, only an alert's panel is ended, and any other window is ignored. AppKit
        /// ends whatever sheet it is given.
        /// </summary>
        public void EndSheet(NSWindow sheetWindow) => (sheetWindow as NSAlert.AlertPanel)?.Alert.End();

        void Stop()
        {
            _terminated = true;
            MainLoop.Stop();
        }

        // A modal loop that ended because the app terminates hands the stop on to the loop around it.
        internal void ContinueTerminating()
        {
            if (_terminated)
            {
                MainLoop.Stop();
            }
        }

        internal void WindowShown(NSWindow window) => Windows.Add(window);

        internal void WindowClosed(NSWindow window)
        {
            Windows.Remove(window);
            if (_keyWindow == window)
            {
                _keyWindow = null;
                Selectors.Send(window.Delegate, "windowDidResignKey:", window.Notification("NSWindowDidResignKeyNotification"));
                if (Windows.Count > 0)
                {
                    MakeKey(Windows[^1]);
                }
            }
            StandInConsole.WindowClosed(window);
            if (window is NSAlert.AlertPanel)
            {
                return;
            }
            MainLoop.Post(() =>
            {
                if (Windows.Count == 0 && _delegate?.ApplicationShouldTerminateAfterLastWindowClosed(this) == true)
                {
                    Terminate(this);
                }
            });
        }

        internal void MakeKey(NSWindow window)
        {
            if (window == _keyWindow || !Windows.Remove(window))
            {
                return;
            }
            Windows.Add(window);
            var previous = _keyWindow;
            _keyWindow = window;
            Selectors.Send(previous?.Delegate, "windowDidResignKey:", previous?.Notification("NSWindowDidResignKeyNotification"));
            Selectors.Send(window.Delegate, "windowDidBecomeKey:", window.Notification("NSWindowDidBecomeKeyNotification"));
        }
    }
}
