// Stand-in for Apple's AppKit binding (.NET for macOS): only the members this project calls; windows and controllers from nibs, shown on the console.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public interface INSWindowDelegate
    {
    }

    public class NSScreen : NSObject
    {
        NSScreen()
        {
        }

        public static NSScreen[] Screens { get; } = { new NSScreen() };

        /// <summary>
        /// Fixed sizes in this stub, unlike AppKit, which reports the real display's frame and the
        /// area left by the menu bar and Dock.
        /// </summary>
        public CGRect Frame => new CGRect(0, 0, 1920, 1080);
        public CGRect VisibleFrame => new CGRect(0, 0, 1920, 1055);
    }

    public class NSWindow : NSResponder
    {
        readonly Dictionary<NSWindowButton, NSButton> _standardButtons = new Dictionary<NSWindowButton, NSButton>();
        NSViewController _contentViewController;

        internal NSWindow()
        {
        }

        protected internal NSWindow(NativeHandle handle) : base(handle)
        {
        }

        public NSWindow(NSCoder coder) : base(coder)
        {
        }

        public string Title { get; set; } = "";
        public string AccessibilityLabel { get; set; }
        public INSWindowDelegate Delegate { get; set; }
        public NSView ContentView { get; private set; }
        public NSResponder FirstResponder { get; private set; }
        public CGRect Frame { get; private set; } = new CGRect(0, 0, 480, 360);
        public CGSize MaxSize { get; set; }
        public NSWindowStyle StyleMask { get; set; }
        public NSWindowCollectionBehavior CollectionBehavior { get; set; }
        public NSWindowTabbingMode TabbingMode { get; set; }
        public bool ReleasedWhenClosed { get; set; }
        /// <summary>
        /// Always 1 in this stub, while AppKit reports the screen's real scale, such as 2 on a
        /// Retina display.
        /// </summary>
        public NFloat BackingScaleFactor => 1;
        public NSScreen Screen => NSScreen.Screens[0];
        internal bool Visible { get; private set; }
        internal string NibName { get; set; }

        public NSViewController ContentViewController
        {
            get => _contentViewController;
            set
            {
                if (value == _contentViewController)
                {
                    return;
                }
                if (Visible)
                {
                    _contentViewController?.ViewWillDisappear();
                }
                if (ContentView != null)
                {
                    ContentView._window = null;
                }
                _contentViewController = value;
                ContentView = value?.View;
                if (ContentView != null)
                {
                    ContentView._window = this;
                }
                if (Visible)
                {
                    value?.Appear();
                }
            }
        }

        internal virtual string ConsoleTitle => string.IsNullOrEmpty(Title) ? NibName ?? GetType().Name : Title;

        internal virtual IEnumerable<(string Name, NSObject Item)> ConsoleItems =>
            _contentViewController == null ? Enumerable.Empty<(string, NSObject)>() : _contentViewController.ConsoleItems;

        internal virtual IEnumerable<(NSObject Owner, string Selector)> ConsoleActions =>
            _contentViewController == null ? Enumerable.Empty<(NSObject, string)>() : _contentViewController.ConsoleActions;

        public void MakeKeyAndOrderFront(NSObject sender) => Show(true);

        public void OrderFrontRegardless() => Show(false);

        public void MakeKeyWindow() => NSApplication.SharedApplication.MakeKey(this);

        public void Close()
        {
            Selectors.Send(Delegate, "windowWillClose:", Notification("NSWindowWillCloseNotification"));
            if (Visible)
            {
                Visible = false;
                _contentViewController?.ViewWillDisappear();
                NSApplication.SharedApplication.WindowClosed(this);
            }
        }

        public bool MakeFirstResponder(NSResponder responder)
        {
            if (responder == FirstResponder)
            {
                return true;
            }
            if (FirstResponder != null && !FirstResponder.ResignFirstResponder())
            {
                return false;
            }
            // The responder is kept even when becomeFirstResponder returns false, and null is
            // stored as given, unlike AppKit, where the window itself becomes first responder in
            // both cases.
            FirstResponder = responder;
            return responder?.BecomeFirstResponder() ?? true;
        }

        /// <summary>
        /// Only the stored frame size changes here: the content view is not resized and no title
        /// bar height is added, unlike AppKit, where the window grows around the new content size.
        /// </summary>
        public void SetContentSize(CGSize size) => Frame = new CGRect(Frame.Location, size);

        public void SetFrame(CGRect frameRect, bool display) => SetFrame(frameRect, display, false);

        /// <summary>
        /// The display and animate flags are ignored, and the content view is given the whole
        /// window size, unlike AppKit, where a titled window's content view excludes the title bar.
        /// </summary>
        public void SetFrame(CGRect frameRect, bool display, bool animate)
        {
            Frame = frameRect;
            if (ContentView != null)
            {
                ContentView.Frame = new CGRect(0, 0, frameRect.Width, frameRect.Height);
            }
            Selectors.Send(Delegate, "windowDidResize:", Notification("NSWindowDidResizeNotification"));
        }

        /// <summary>
        /// Always returns a button, made on first request and then reused, unlike AppKit, which
        /// returns null when the window's style has no such button.
        /// </summary>
        public NSButton StandardWindowButton(NSWindowButton button) =>
            _standardButtons.TryGetValue(button, out var b) ? b : _standardButtons[button] = new NSButton();

        /// <summary>
        /// The style flag flips at once and the delegate gets only the will-enter and did-exit
        /// calls, unlike AppKit, which animates the change and sends will and did calls for both
        /// entering and exiting.
        /// </summary>
        public void ToggleFullScreen(NSObject sender)
        {
            if (StyleMask.HasFlag(NSWindowStyle.FullScreenWindow))
            {
                StyleMask &= ~NSWindowStyle.FullScreenWindow;
                Selectors.Send(Delegate, "windowDidExitFullScreen:", Notification("NSWindowDidExitFullScreenNotification"));
            }
            else
            {
                Selectors.Send(Delegate, "windowWillEnterFullScreen:", Notification("NSWindowWillEnterFullScreenNotification"));
                StyleMask |= NSWindowStyle.FullScreenWindow;
            }
        }

        internal NSNotification Notification(string name) => NSNotification.FromName(name, this);

        internal void Show(bool makeKey)
        {
            if (!Visible)
            {
                Visible = true;
                NSApplication.SharedApplication.WindowShown(this);
                _contentViewController?.Appear();
            }
            if (makeKey)
            {
                NSApplication.SharedApplication.MakeKey(this);
            }
        }
    }

    public class NSWindowController : NSResponder
    {
        readonly string _windowNibName;
        NSWindow _window;

        protected internal NSWindowController(NativeHandle handle) : base(handle)
        {
        }

        public NSWindowController(NSCoder coder) : base(coder)
        {
        }

        public NSWindowController(string windowNibName)
        {
            _windowNibName = windowNibName;
        }

        public NSWindow Window
        {
            get
            {
                if (_window == null && _windowNibName != null)
                {
                    Nib.Load(this, _windowNibName, typeof(NSWindow), root =>
                    {
                        _window = (NSWindow)root;
                        _window.NibName = _windowNibName;
                    });
                }
                return _window;
            }
        }

        public void ShowWindow(NSObject sender) => Window.MakeKeyAndOrderFront(sender);

        public void Close() => Window.Close();
    }

    public class NSViewController : NSResponder
    {
        readonly string _nibName;
        readonly List<NSViewController> _children = new List<NSViewController>();
        NSView _view;

        protected internal NSViewController(NativeHandle handle) : base(handle)
        {
        }

        public NSViewController(NSCoder coder) : base(coder)
        {
        }

        public NSViewController(string nibNameOrNull, NSBundle nibBundleOrNull)
        {
            _nibName = nibNameOrNull;
        }

        public virtual string Title { get; set; }
        public virtual NSObject RepresentedObject { get; set; }

        public NSView View
        {
            get
            {
                if (_view == null)
                {
                    Nib.Load(this, _nibName, typeof(NSView), root => _view = (NSView)root);
                    ViewDidLoad();
                }
                return _view;
            }
            set => _view = value;
        }

        // The outlets, then the controls that a view built in code (an error view) makes and names.
        internal IEnumerable<(string Name, NSObject Item)> ConsoleItems =>
            Nib.OutletsOf(this).Concat(_children.SelectMany(c => c.ConsoleItems)).Concat((_view?.Subviews ?? Array.Empty<NSView>())
                .Where(v => v.Identifier == null && !v.Hidden).SelectMany(v => v.GetType().GetProperties().Where(p => typeof(NSView).IsAssignableFrom(p.PropertyType))
                    .Select(p => (p.Name, (NSObject)p.GetValue(v))).Where(i => v.Subviews.Contains(i.Item2))));

        internal IEnumerable<(NSObject Owner, string Selector)> ConsoleActions =>
            Nib.ActionsOf(this).Select(a => ((NSObject)this, a)).Concat(_children.SelectMany(c => c.ConsoleActions));

        public void AddChildViewController(NSViewController childViewController) => _children.Add(childViewController);

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewDidAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        public virtual void ViewDidLayout()
        {
        }

        internal void Appear()
        {
            ViewWillAppear();
            ViewDidLayout();
            ViewDidAppear();
        }
    }
}
