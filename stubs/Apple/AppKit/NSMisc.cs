// Stand-in for Apple's AppKit binding (.NET for macOS): only the members this project calls; colours, fonts, images, events and system services without a screen.
using System.Runtime.InteropServices;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        readonly NFloat _red, _green, _blue;

        NSColor(NFloat red, NFloat green, NFloat blue)
        {
            _red = red;
            _green = green;
            _blue = blue;
        }

        public static NSColor Black { get; } = new NSColor(0, 0, 0);
        /// <summary>
        /// No alpha is kept in this stub, so Clear is the same as Black. In AppKit, Clear is black
        /// with an alpha of zero.
        /// </summary>
        public static NSColor Clear { get; } = new NSColor(0, 0, 0);
        /// <summary>
        /// Fixed in this stub. AppKit's ControlAccent follows the accent colour the user chose in
        /// the system settings.
        /// </summary>
        public static NSColor ControlAccent { get; } = new NSColor(0, 0.48f, 1);
        public static NSColor Gray { get; } = new NSColor(0.5f, 0.5f, 0.5f);
        public static NSColor Orange { get; } = new NSColor(1, 0.5f, 0);
        public static NSColor Red { get; } = new NSColor(1, 0, 0);
        public static NSColor White { get; } = new NSColor(1, 1, 1);

        public static NSColor FromCalibratedRgb(NFloat red, NFloat green, NFloat blue) => new NSColor(red, green, blue);

        public static NSColor FromRgb(int red, int green, int blue) => new NSColor(red / 255f, green / 255f, blue / 255f);

        public CGColor CGColor => new CGColor(_red, _green, _blue);

        public void SetFill()
        {
        }
    }

    public class NSFont : NSObject
    {
        NSFont()
        {
        }

        public static NSFont SystemFontOfSize(NFloat fontSize) => new NSFont();

        public static NSFont SystemFontOfSize(NFloat fontSize, NFloat weight) => new NSFont();

        public static NSFont BoldSystemFontOfSize(NFloat fontSize) => new NSFont();

        /// <summary>
        /// This stub ignores the size, weight and name and always returns a font. AppKit's
        /// FromFontName returns null when no font has that name.
        /// </summary>
        public static NSFont FromFontName(string fontName, NFloat fontSize) => new NSFont();
    }

    public static class NSFontWeight
    {
        public static NFloat Medium => 0.23f;
    }

    public class NSImage : NSObject
    {
        public NSImage(string fileName)
        {
            Name = fileName;
        }

        public NSImage(NSUrl url) : this(url?.ToString())
        {
        }

        public NSImage(CGImage cgImage, CGSize size) : this("cgimage")
        {
        }

        internal string Name { get; }
        public string AccessibilityDescription { get; set; }

        /// <summary>
        /// This stub returns an image for any name. AppKit's ImageNamed returns null when no image
        /// has that name.
        /// </summary>
        public static NSImage ImageNamed(string name) => new NSImage(name);
    }

    public class NSCursor : NSObject
    {
        public NSCursor(NSImage image, CGPoint hotSpot)
        {
        }

        public static NSCursor ArrowCursor { get; } = new NSCursor(null, default);

        public static void Hide()
        {
        }

        public void Set()
        {
        }
    }

    public delegate NSEvent LocalEventHandler(NSEvent theEvent);

    public class NSEvent : NSObject
    {
        static readonly List<(NSObject Token, NSEventMask Mask, LocalEventHandler Handler)> _monitors = new List<(NSObject, NSEventMask, LocalEventHandler)>();

        internal NSEvent()
        {
        }

        // The keys and buttons that are down: the console's keyboard and mouse set them.
        public static NSEventModifierMask CurrentModifierFlags { get; internal set; }
        public static nuint CurrentPressedMouseButtons { get; internal set; }

        public nint ButtonNumber { get; internal init; }
        public string CharactersIgnoringModifiers { get; internal init; } = "";
        public bool HasPreciseScrollingDeltas { get; internal init; }
        public ushort KeyCode { get; internal init; }
        public CGPoint LocationInWindow { get; internal init; }
        public NSEventModifierMask ModifierFlags { get; internal init; }
        public NFloat ScrollingDeltaX { get; internal init; }
        public NFloat ScrollingDeltaY { get; internal init; }
        public NSEventType Type { get; internal init; }

        public static NSObject AddLocalMonitorForEventsMatchingMask(NSEventMask mask, LocalEventHandler handler)
        {
            var token = new NSObject();
            _monitors.Add((token, mask, handler));
            return token;
        }

        public static void RemoveMonitor(NSObject eventMonitor) => _monitors.RemoveAll(m => m.Token == eventMonitor);

        // The event after the local monitors of its type, in the order they were added; null once one of them swallows it.
        internal static NSEvent Monitored(NSEvent theEvent)
        {
            foreach (var monitor in _monitors.ToList())
            {
                if (theEvent != null && ((ulong)monitor.Mask & (1UL << (int)theEvent.Type)) != 0)
                {
                    theEvent = monitor.Handler(theEvent);
                }
            }
            return theEvent;
        }
    }

    public class NSTrackingArea : NSObject
    {
        public NSTrackingArea(CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
        {
            Rect = rect;
            Options = options;
            Owner = owner;
        }

        internal CGRect Rect { get; }
        internal NSTrackingAreaOptions Options { get; }
        internal NSObject Owner { get; }

        // Whether the pointer was inside at the last mouse event.
        internal bool Inside { get; set; }
    }

    public class NSGraphicsContext : NSObject
    {
        NSGraphicsContext()
        {
        }

        /// <summary>
        /// This stub always returns the same context. AppKit returns null when nothing is being
        /// drawn.
        /// </summary>
        public static NSGraphicsContext CurrentContext { get; } = new NSGraphicsContext();

        public CGContext CGContext { get; } = new CGContext();
    }

    public static class NSBezierPath
    {
        public static void FillRect(CGRect rect)
        {
        }
    }

    public class NSAnimationContext : NSObject
    {
        NSAnimationContext()
        {
        }

        public double Duration { get; set; }
        public CAMediaTimingFunction TimingFunction { get; set; }

        public static void RunAnimation(Action<NSAnimationContext> changes) => changes(new NSAnimationContext());
    }

    public class NSWorkspace : NSObject
    {
        NSWorkspace()
        {
        }

        public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

        // Nothing opens here: the console shows what the user's browser or mail client would get.
        public bool OpenUrl(NSUrl url)
        {
            Console.WriteLine($"[open] {url}");
            return true;
        }

        public static class Notifications
        {
            /// <summary>
            /// This stub drops the handler and never calls it. AppKit calls the handler each time
            /// the system wakes.
            /// </summary>
            public static NSObject ObserveDidWake(EventHandler<NSNotificationEventArgs> handler) => new NSObject();

            public static NSObject ObserveWillSleep(EventHandler<NSNotificationEventArgs> handler) => new NSObject();
        }
    }

    public class NSTextInputContext : NSObject
    {
        internal NSTextInputContext()
        {
        }

        public string SelectedKeyboardInputSource => "com.apple.keylayout.US";

        /// <summary>
        /// This stub returns the last dot-separated part of the identifier, so
        /// "com.apple.keylayout.US" gives "US". AppKit returns the source's localized display name.
        /// </summary>
        public static string LocalizedNameForInputSource(string inputSourceIdentifier) => inputSourceIdentifier?.Split('.').Last();

        public static class Notifications
        {
            public static NSObject ObserveKeyboardSelectionDidChange(EventHandler<NSNotificationEventArgs> handler) => new NSObject();
        }
    }

    public static class NSAccessibility
    {
        /// <summary>
        /// Empty in this stub, so nothing is announced. AppKit passes the notification to assistive
        /// applications such as VoiceOver.
        /// </summary>
        public static void PostNotification(NSObject element, NSString notification, NSDictionary userInfo)
        {
        }
    }

    public static class NSAccessibilityElement
    {
        public static NSString AnnouncementRequestedNotification { get; } = new NSString("AXAnnouncementRequested");
    }

    public static class NSAccessibilityNotificationUserInfoKeys
    {
        public static NSString AnnouncementKey { get; } = new NSString("AXAnnouncementKey");
        public static NSString PriorityKey { get; } = new NSString("AXPriorityKey");
    }

    public static class NSAccessibilityRoles
    {
        public static NSString ImageRole { get; } = new NSString("AXImage");
        public static NSString LinkRole { get; } = new NSString("AXLink");
        public static NSString RadioGroupRole { get; } = new NSString("AXRadioGroup");
        public static NSString StaticTextRole { get; } = new NSString("AXStaticText");
    }

    public static class NSStringAttributeKey
    {
        public static NSString Font { get; } = new NSString("NSFont");
        public static NSString ForegroundColor { get; } = new NSString("NSColor");
        public static NSString Link { get; } = new NSString("NSLink");
        public static NSString UnderlineColor { get; } = new NSString("NSUnderlineColor");
    }

    public class NSStringAttributes
    {
        public NSColor ForegroundColor { get; set; }
    }

    public class NSNib : NSObject
    {
        public NSNib(string nibName, NSBundle bundle)
        {
        }

        // No nib files exist here: loading one fails, as it does on a Mac when the nib is missing.
        public bool InstantiateNib(NSDictionary externalNameTable) => false;
    }
}
