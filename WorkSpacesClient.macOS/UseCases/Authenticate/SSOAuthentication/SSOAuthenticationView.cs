/*
 * Native view registered as SSOAuthenticationView; both constructors, from a native handle or from
 * a nib via initWithCoder:, call an Initialize hook that is empty.
 */
using Foundation;
using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.SSOAuthentication
{
    [Register("SSOAuthenticationView")]
    public class SSOAuthenticationView : NSView
    {

        public SSOAuthenticationView (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public SSOAuthenticationView (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
