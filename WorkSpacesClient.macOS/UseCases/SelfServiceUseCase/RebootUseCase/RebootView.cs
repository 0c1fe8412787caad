/*
 * Root view class for the reboot dialog, registered by name so the nib can create it. Its
 * constructors only call an Initialize method that does nothing.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebootUseCase
{
    [Register("RebootView")]
    public class RebootView : NSView
    {
        public RebootView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RebootView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
