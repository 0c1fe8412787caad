/*
 * Loads the RunningModeCellView nib from the main bundle when built without arguments, and exposes
 * the root view typed as RunningModeCellView; the cast throws if the nib's root view is another
 * class.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase {
	[Register ("RunningModeCellViewController")]
	public class RunningModeCellViewController : NSViewController 	{
		public RunningModeCellViewController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public RunningModeCellViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public RunningModeCellViewController () : base ("RunningModeCellView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
		{
			
		}
		
		public new RunningModeCellView View {
			get { return (RunningModeCellView)base.View; }
		}
	}
}
