using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
    // Covers the streaming view while the session waits; input is ignored while it shows.
    [Register("OverlayView")]
    public class OverlayView : NSView
    {
        public OverlayView(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public OverlayView(NSCoder coder) : base(coder)
        {
        }
    }
}
