/*
 * Plain NSView registered under its class name so a nib can instantiate it; both native
 * constructors call an Initialize hook that does nothing.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.RegistrationManagementUseCase
{
    [Register("RegistrationManagementView")]
    public class RegistrationManagementView : NSView
    {
        public RegistrationManagementView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RegistrationManagementView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
    }
}
