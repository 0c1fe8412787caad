/*
 * Registers BeginPreSessionView as the NSView subclass used by the pre-session nib; its
 * constructors run an empty Initialize hook and add no behavior.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase
{
	[Register ("BeginPreSessionView")]
	public class BeginPreSessionView : NSView
	{
		public BeginPreSessionView (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

    	[Export ("initWithCoder:")]
    	public BeginPreSessionView (NSCoder coder) : base (coder)
    	{
    		Initialize ();
    	}

		void Initialize ()
        {
		}
	}
}
