using AppKit;
using Foundation;
using WorkSpacesClient.Common;

namespace WorkSpacesClient.macOS;

/// <summary>
/// The Objective-C runtime knows this class by the registered name, not the C# class name.
/// </summary>
[Register("PresessionWindowController")]
public class PreSessionWindowController : NSWindowController
{
	#region Constructors

	// Called when created from unmanaged code
	public PreSessionWindowController(ObjCRuntime.NativeHandle handle) : base(handle)
	{
	}

	// Called when created directly from a XIB file
	[Export("initWithCoder:")]
	public PreSessionWindowController(NSCoder coder) : base(coder)
	{
	}

	// Call to load from the XIB/NIB file
	public PreSessionWindowController() : base("PreSessionWindow")
	{
	}

	// Shared initialization code
	public override void AwakeFromNib()
	{
		base.AwakeFromNib();
	}

	#endregion

	public new NSWindow Window {
		get {
            // The automation label is set on every read, so it is applied whatever point the
            // window was loaded at.
            base.Window.AccessibilityLabel = WorkSpacesClient.Common.Constants.AutomationIds.MainWindow;
            return base.Window;
        }
	}
}
