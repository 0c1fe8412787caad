/*
 * Root view of the switch-running-mode dialog; it takes all behaviour from BaseDialogView and is
 * registered by name so the nib can create it.
 */
using WorkSpacesClient.macOS.Infrastructure;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase {
	[Register ("SwitchRunningModeView")]
	public class SwitchRunningModeView : BaseDialogView 	{
		public SwitchRunningModeView (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public SwitchRunningModeView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
			
		}
	}
}
