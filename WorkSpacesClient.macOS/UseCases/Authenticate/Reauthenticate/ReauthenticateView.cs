/*
 * Native view registered with the Objective-C runtime as ReauthenticateView; both constructors,
 * from a handle or from a nib via initWithCoder:, run an empty Initialize hook.
 */
using Foundation;
using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.Reauthenticate
{
    [Register("ReauthenticateView")]
    public class ReauthenticateView : NSView
    {
        public ReauthenticateView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ReauthenticateView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
