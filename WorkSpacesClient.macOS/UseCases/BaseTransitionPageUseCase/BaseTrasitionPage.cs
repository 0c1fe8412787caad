/*
 * Declares the NSView subclass registered for transition pages; both native constructors call an
 * empty Initialize hook, so it adds nothing beyond NSView.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase
{
	[Register ("BaseTrasitionPage")]
	public class BaseTrasitionPage : NSView
	{
		public BaseTrasitionPage (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

    	[Export ("initWithCoder:")]
    	public BaseTrasitionPage (NSCoder coder) : base (coder)
    	{
    		Initialize ();
    	}

		void Initialize ()
        {
		}
	}
}
