/*
 * Template controller whose view loading and RepresentedObject only forward to NSViewController.
 * Its handle constructor is protected, so only subclasses or the runtime create it.
 */
using Foundation;
using AppKit;

namespace WorkSpacesClient.macOS;

[Register ("ViewController")]
public class ViewController : NSViewController 
{
	#region Constructors
	protected ViewController (ObjCRuntime.NativeHandle handle) : base (handle)
	{
        // Note: this .ctor should not contain any initialization logic.
    }
	#endregion

	#region Public Methods
	public override void ViewDidLoad ()
	{
		base.ViewDidLoad ();
	}
	#endregion

	#region Public Properties
	public override NSObject RepresentedObject {
		get {
			return base.RepresentedObject;
		}
		set {
			base.RepresentedObject = value;
		}
	}
	#endregion

	void ReleaseDesignerOutlets ()
	{
	}
}
