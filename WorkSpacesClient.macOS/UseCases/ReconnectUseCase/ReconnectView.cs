/*
 * Native view registered as ReconnectView; both constructors, from a handle or from a nib via
 * initWithCoder:, call an empty Initialize hook.
 */
using Foundation;
using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.ReconnectUseCase
{
    [Register("ReconnectView")]
    public class ReconnectView : NSView
    {
        public ReconnectView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ReconnectView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
