namespace WorkSpacesClient.macOS;

using AppKit;
using Foundation;
using ObjCRuntime;

/// <summary>
/// Registers the class with Objective-C under this name so a nib can create it.
/// </summary>
[Register("PreSessionWindow")]
public class PreSessionWindow : NSWindow
{
    #region Constructors

    // Called when created from unmanaged code
    public PreSessionWindow(NativeHandle handle) : base(handle)
    {
    }

    // Called when created directly from a XIB file
    [Export("initWithCoder:")]
    public PreSessionWindow(NSCoder coder) : base(coder)
    {
    }


    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
    }

    #endregion
}
