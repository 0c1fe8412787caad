/*
 * Root view class for the rebuild dialog, registered by name so the nib can create it. Its
 * constructors only call an Initialize method that does nothing.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebuildUseCase
{
    [Register("RebuildView")]
    public class RebuildView : NSView
    {
        public RebuildView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RebuildView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
