/*
 * Drives the progress dialog shown while the running mode switches: it spins an image and names
 * the target mode, then swaps to a success or error image and message when the presenter calls
 * ShowSuccess or ShowError. The target mode must be set through SetNewRunningMode before the view
 * appears, since ViewWillAppear formats it into the message. Closing the view cancels the
 * presenter's polling.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Extensions;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.macOS.Util;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase {
	[Register ("SwitchRunningModeTransitionViewController")]
	public class SwitchRunningModeTransitionViewController : BaseViewController<ISwitchRunningModeTransitionPresenterInput>, ISwitchRunningModeTransitionPresenterOutput 	{
		
		[Outlet]
		private NSTextField ResultMsg { get; set; }

		[Outlet]
		private NSImageView Spinner { get; set; }

		/// <summary>
		/// Target mode; holds the enum's default value until SetNewRunningMode runs.
		/// </summary>
		private RunningMode _newRunningMode;
		public override string Title => LocalizedStrings.SWITCH_RUNNING_MODE_DIALOG_TITLE;

		public SwitchRunningModeTransitionViewController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public SwitchRunningModeTransitionViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public SwitchRunningModeTransitionViewController () : base ("SwitchRunningModeTransitionView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
		{
			
		}

		public new SwitchRunningModeTransitionView View {
			get { return (SwitchRunningModeTransitionView)base.View; }
		}

		public void SetNewRunningMode(RunningMode runningMode)
		{
			_newRunningMode = runningMode;
		}

		public override void ViewWillDisappear()
		{
			// Stops the presenter's polling whenever the dialog leaves the screen, so polling does
			// not outlive the dialog.
			Presenter.CancelPolling();
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			// A layer must exist before its background colour can be set, so WantsLayer comes
			// first.
			View.WantsLayer = true;
			View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
			AnimationUtils.StartSpinningAnimation(Spinner, View, NSImage.ImageNamed("spinner"));
			ResultMsg.StringValue = string.Format(LocalizedStrings.SWITCHING_TO_RUNNING_MODE, _newRunningMode.GetDescriptionFromEnumValue());
		}

		public void ShowSuccess()
		{
			// Replaces the spinning animation with a static image; ShowError does the same with
			// the error image.
			AnimationUtils.ResetToStaticImage(Spinner, NSImage.ImageNamed("success"));
			ResultMsg.StringValue = string.Format(LocalizedStrings.SWITCHED_TO_RUNNING_MODE, _newRunningMode.GetDescriptionFromEnumValue());
		}

		public void ShowError()
		{
			AnimationUtils.ResetToStaticImage(Spinner, NSImage.ImageNamed("error"));
			ResultMsg.StringValue = LocalizedStrings.SELF_SERVICE_SWITCH_RUNNING_MODE_ERROR;
		}

		public void CloseDialog()
		{
			// Closes the hosting window, not just the view.
			View.Window.Close();
		}

		void ReleaseDesignerOutlets ()
		{
			if (ResultMsg != null) {
				ResultMsg.Dispose ();
				ResultMsg = null;
			}

			if (Spinner != null) {
				Spinner.Dispose ();
				Spinner = null;
			}
		}
	}
}
