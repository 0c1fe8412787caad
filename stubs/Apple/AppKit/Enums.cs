// Stand-in for Apple's AppKit binding (.NET for macOS): the enum values this project uses, with AppKit's numbers.
namespace AppKit
{
    public enum NSAccessibilityPriorityLevel : long
    {
        High = 90
    }

    public enum NSAlertButtonReturn : long
    {
        First = 1000,
        Third = 1002
    }

    public enum NSAlertStyle : ulong
    {
        Warning = 0,
        Informational = 1,
        Critical = 2
    }

    [Flags]
    public enum NSApplicationPresentationOptions : ulong
    {
        HideDock = 1 << 1,
        AutoHideMenuBar = 1 << 2,
        FullScreen = 1 << 10,
        AutoHideToolbar = 1 << 11
    }

    /// <summary>
    /// AppKit's reply also has Cancel = 0, which this stub leaves unnamed; a zero value still
    /// casts, but it prints as 0 rather than Cancel.
    /// </summary>
    public enum NSApplicationTerminateReply : ulong
    {
        Now = 1,
        Later = 2
    }

    public enum NSBezelStyle : ulong
    {
        RoundRect = 12
    }

    public enum NSCellStateValue : long
    {
        Off = 0,
        On = 1
    }

    public enum NSControlSize : ulong
    {
        Small = 1
    }

    [Flags]
    public enum NSEventMask : ulong
    {
        KeyDown = 1 << 10,
        KeyUp = 1 << 11,
        FlagsChanged = 1 << 12
    }

    [Flags]
    public enum NSEventModifierMask : ulong
    {
        ControlKeyMask = 1 << 18,
        AlternateKeyMask = 1 << 19,
        CommandKeyMask = 1 << 20
    }

    public enum NSEventType : ulong
    {
        KeyDown = 10,
        KeyUp = 11,
        FlagsChanged = 12
    }

    public enum NSFocusRingType : ulong
    {
        None = 1
    }

    public enum NSLayoutAttribute : long
    {
        Top = 3,
        Bottom = 4,
        Width = 7,
        Height = 8
    }

    /// <summary>
    /// AppKit also defines LessThanOrEqual = -1, which has no name here.
    /// </summary>
    public enum NSLayoutRelation : long
    {
        Equal = 0,
        GreaterThanOrEqual = 1
    }

    public enum NSLineBreakMode : ulong
    {
        ByWordWrapping = 0
    }

    public enum NSProgressIndicatorStyle : ulong
    {
        Spinning = 1
    }

    public enum NSScrollerStyle : long
    {
        Overlay = 1
    }

    [Flags]
    public enum NSTableViewGridStyle : ulong
    {
        SolidHorizontalLine = 1 << 1
    }

    public enum NSTableViewSelectionHighlightStyle : long
    {
        None = -1
    }

    public enum NSTextAlignment : ulong
    {
        Center = 2
    }

    [Flags]
    public enum NSTrackingAreaOptions : ulong
    {
        MouseEnteredAndExited = 0x01,
        MouseMoved = 0x02,
        ActiveInKeyWindow = 0x20,
        ActiveAlways = 0x80,
        InVisibleRect = 0x200
    }

    [Flags]
    public enum NSViewResizingMask : ulong
    {
        WidthSizable = 2,
        HeightSizable = 16
    }

    public enum NSWindowButton : ulong
    {
        MiniaturizeButton = 1,
        ZoomButton = 2
    }

    [Flags]
    public enum NSWindowCollectionBehavior : ulong
    {
        FullScreenPrimary = 1 << 7
    }

    public enum NSWindowOrderingMode : long
    {
        Above = 1
    }

    [Flags]
    public enum NSWindowStyle : ulong
    {
        Titled = 1 << 0,
        Closable = 1 << 1,
        FullScreenWindow = 1 << 14
    }

    public enum NSWindowTabbingMode : long
    {
        Disallowed = 2
    }
}
