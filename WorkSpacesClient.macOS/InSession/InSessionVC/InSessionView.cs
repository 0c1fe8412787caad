/*
 * The session's backing view. It hosts a streaming view chosen at construction and, on demand, a
 * second container view, and switches which of the two is visible. Initialize gives it a white
 * layer and a mouse tracking area whose enter and exit events maintain HasCursor. It picks the
 * Metal-based StreamingView when the device supports Metal rendering, otherwise NSStreamingView.
 * The container is created lazily by GetContentControl, after which ShowStreamingView and
 * ShowDcvContainer hide one view and show the other.
 */
using CoreGraphics;
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Util;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
    [Register("InSessionView")]
    public class InSessionView : NSView
    {
        public IStreamingView StreamingView { get; private set; }
        public NSView DcvContainer { get; private set; }
        public bool HasCursor { get; private set; }

        public InSessionView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public InSessionView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
            // WantsLayer must be set first so that Layer exists when its background colour is
            // assigned on the next line.
            WantsLayer = true;
            Layer.BackgroundColor = new CGColor(1, 1, 1);

            //configure mouse hover rectangle (needs to be set on backing view rather than base window content view for some reason)
            NSTrackingArea trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.InVisibleRect, this, null);
            // With InVisibleRect, AppKit tracks the view's visible rect rather than the Bounds
            // captured here, so the area keeps working after resizes without being replaced.
            AddTrackingArea(trackingArea);
            TranslatesAutoresizingMaskIntoConstraints = false;

            if (DeviceCapabilityUtils.SupportMetalRendering)
            {
                Log.Debug("Use Metal streaming view");
                StreamingView = new StreamingView(new CGRect(Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height));
            }
            else
            {
                Log.Debug("Use NS streaming view");
                StreamingView = new NSStreamingView(new CGRect(Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height));
            }
            // The cast requires whichever IStreamingView implementation was chosen to be an
            // NSView.
            AddSubview((NSView)StreamingView);
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            HasCursor = false;
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            HasCursor = true;
        }

        /**
         *  Get the DcvContainer subview or create it if required.
         */
        public NSView GetContentControl()
        {
            // Repeated calls return the same container, so only one is ever added as a subview.
            if (this.DcvContainer != null)
                return this.DcvContainer;

            this.DcvContainer = new NSView(new CGRect(Bounds.X,Bounds.Y,Bounds.Width,Bounds.Height));
            this.DcvContainer.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
            AddSubview(this.DcvContainer);
            return this.DcvContainer;
        }

        /// <summary>
        /// Both Show methods dereference DcvContainer, so GetContentControl must have run first;
        /// the window controller checks for the container before calling either one.
        /// </summary>
        public void ShowStreamingView()
        {
            StreamingView.ShowView();
            this.DcvContainer.Hidden = true;
            this.DcvContainer.NeedsDisplay = true;
        }

        public void ShowDcvContainer()
        {
            StreamingView.HideView();
            this.DcvContainer.Hidden = false;
            this.DcvContainer.NeedsDisplay = true;
        }

        private void ReleaseDesignerOutlets()
        {
        }
    }
}
