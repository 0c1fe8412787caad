/*
 * Root view class for the volume-size confirmation page. It is registered under its Objective-C
 * name so the nib can create it, and both constructors call an Initialize method that does
 * nothing.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    [Register("ConfirmationPageView")]
    public class ConfirmationPageView : NSView
    {
        public ConfirmationPageView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Runs when the view is unarchived from the nib.
        /// </summary>
        [Export("initWithCoder:")]
        public ConfirmationPageView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        private void ReleaseDesignerOutlets()
        {
        }
    }
}
