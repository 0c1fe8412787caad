/*
 * A nib-loaded view shown during session transitions, with an app icon, a status text field and a
 * spinner supplied through outlets. Both construction paths and AwakeFromNib set width and height
 * autoresizing so that it, and later its subviews, stretch with the superview. Callers fill it
 * once with SetInSessionTrasitionView, change only the text afterwards, and show or hide it
 * through ShouldShow.
 */
using CoreGraphics;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
	[Register("InSessionTransitionView")]
	public class InSessionTransitionView : NSView
	{
		/// <summary>
		/// This is the inverse of Hidden: setting true unhides the view and setting false hides it.
		/// </summary>
		public bool ShouldShow
		{
			get
			{
				return !Hidden;          
			}
			set
			{
				Hidden = !value;
			}
		}

		public InSessionTransitionView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public InSessionTransitionView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Ensure the view resizes with its superview
			AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
		}

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

			AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
			
            // Subviews are only populated from the nib by this point, so their resizing masks can
            // be set here but not in Initialize.
            foreach (var subview in Subviews)
            {
                subview.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
            }
        }

        /// <summary>
        /// The outlets must already be connected from the nib. This sets the text, loads the named
        /// image assets and starts the spinner animation.
        /// </summary>
        public void SetInSessionTrasitionView(string text)
		{
			Text.StringValue = text;
			IconView.Image = NSImage.ImageNamed("AppIcon");
			AnimationView.StartSpinningAnimation(NSImage.ImageNamed("spinner"));			
		}

		public void UpdateInSessionTransitionViewText(string text)
		{
			Text.StringValue = text;
		}

		[Outlet]
		public NSImageView IconView { get; set; }

		[Outlet]
		public NSTextField Text { get; set; }

        [Outlet]
		public UI.CustomView.CustomAnimationView AnimationView { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (IconView != null)
			{
				IconView.Dispose();
				IconView = null;
			}
			if (Text != null)
			{
				Text.Dispose();
				Text = null;
			}
			if (AnimationView != null)
			{
				AnimationView.Dispose();
				AnimationView = null;
			}
		}
	}
}
