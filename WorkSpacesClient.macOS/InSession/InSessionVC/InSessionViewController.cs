/*
 * Controls the in-session view loaded from the InSessionView nib. It wires the overlay into the
 * streaming view, fills the transition view from its window controller, and passes the frame
 * buffer pointer, frame, cursor and mouse handler through to the streaming view. A
 * background-disabling overlay is created on first use and afterwards only shown or hidden.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using WorkSpacesClient.macOS.InSession.InSessionWC;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
    public class InSessionViewController : NSViewController
    {
        private DisableBackgroundOverlayView _disableBackgroundOverlayView;

        public WeakReference WindowDelegate { get; set; }

        [Outlet]
        public InSessionTransitionView InSessionTransitionView { get; set; }

        [Outlet]
        public OverlayView OverlayView { get; set; }

        public InSessionViewController() : base("InSessionView", NSBundle.MainBundle)
        {
        }

        /// <summary>
        /// Casts the loaded root view, so the nib's view must be an InSessionView or this throws
        /// InvalidCastException.
        /// </summary>
        public new InSessionView View => (InSessionView)base.View;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            OverlayView.Hidden = true;
            InSessionTransitionView.ShouldShow = false;
            // The overlay from the nib is moved into the streaming view and handed to it, and it
            // starts out hidden.
            View.StreamingView.AddSubview(OverlayView);
            View.StreamingView.OverlayView = OverlayView;
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // WindowDelegate is a weak reference; if its target is gone or is not an
            // InSessionWindowController, the text is null and the transition view keeps its
            // current text.
            var text = (WindowDelegate?.Target as InSessionWindowController)?.TransitionViewText;
            if (text != null)
            {
                InSessionTransitionView.SetInSessionTrasitionView(text);
            }
        }

        public void SetCursor(NSCursor cursor) => View.StreamingView.Cursor = cursor;

        public void ShowOverlayView() => OverlayView.Hidden = false;

        public void HideOverlayView() => OverlayView.Hidden = true;

        public void SetStreamingViewImageBuffer(IntPtr buffer) => View.StreamingView.Ptr = buffer;

        public IntPtr GetStreamingViewImageBuffer() => View.StreamingView.Ptr;

        public void SetStreamingViewFrame(CGRect frame) => View.StreamingView.Frame = frame;

        public void UpdateStreamingViewBuffer() => View.StreamingView.Update();

        public void RefreshStreamingView() => View.StreamingView.Draw();

        public void SetStreamingViewMouseEventHandler(MouseEventHandler mouseEventHandler) => View.StreamingView.MouseEventHandler = mouseEventHandler;

        public void DisableBackground()
        {
            if (_disableBackgroundOverlayView == null)
            {
                // The overlay is sized to the view's bounds at first use, and nothing here resizes
                // it later.
                _disableBackgroundOverlayView = new DisableBackgroundOverlayView(View.Bounds);
                View.AddSubview(_disableBackgroundOverlayView);
            }
            _disableBackgroundOverlayView.Hidden = false;
        }

        public void EnableBackground()
        {
            // Before the first DisableBackground call there is no overlay, so there is nothing to
            // hide.
            if (_disableBackgroundOverlayView != null)
            {
                _disableBackgroundOverlayView.Hidden = true;
            }
        }

        public void CloseInsessionTransitionView() => InSessionTransitionView.ShouldShow = false;

        public void UpdateInSessionTransitionViewMessage(string message) => InSessionTransitionView.UpdateInSessionTransitionViewText(message);
    }
}
