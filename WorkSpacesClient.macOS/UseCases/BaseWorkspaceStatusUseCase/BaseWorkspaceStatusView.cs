/*
 * Registers BaseWorkspaceStatusView as a plain NSView subclass that nibs can create; its
 * constructors call an empty Initialize hook, and it has no outlets to release.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase
{
	[Register ("BaseWorkspaceStatusView")]
	public class BaseWorkspaceStatusView : NSView
	{
		public BaseWorkspaceStatusView (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

    	[Export ("initWithCoder:")]
    	public BaseWorkspaceStatusView (NSCoder coder) : base (coder)
    	{
    		Initialize ();
    	}

		void Initialize ()
        {
		}

	    void ReleaseDesignerOutlets ()
	    {
	    }
	}
}
