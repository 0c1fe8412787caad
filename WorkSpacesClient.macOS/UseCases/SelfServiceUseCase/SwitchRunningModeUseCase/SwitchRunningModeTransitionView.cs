/*
 * Root view class for the switch-running-mode transition dialog, registered by name with the
 * Objective-C runtime so its nib can create it; it adds no behaviour.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase {
	[Register ("SwitchRunningModeTransitionView")]
	public class SwitchRunningModeTransitionView : NSView 	{
		public SwitchRunningModeTransitionView (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public SwitchRunningModeTransitionView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
			
		}
	}
}
