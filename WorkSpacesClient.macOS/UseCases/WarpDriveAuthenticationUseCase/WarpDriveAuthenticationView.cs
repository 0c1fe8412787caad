/*
 * Registers a plain NSView subclass with the Objective-C runtime so a nib can create it; both
 * native constructors call an empty Initialize hook.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase
{
    [Register("WarpDriveAuthenticationView")]
    public class WarpDriveAuthenticationView : NSView
    {
        public WarpDriveAuthenticationView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public WarpDriveAuthenticationView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
    }
}
