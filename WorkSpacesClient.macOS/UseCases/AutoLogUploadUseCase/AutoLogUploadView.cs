/*
 * Registers an empty dialog view class with the Objective-C runtime so the auto log upload nib can
 * create it; both native constructors call an empty Initialize hook.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.AutoLogUploadUseCase
{
    [Register("AutoLogUploadView")]
    public class AutoLogUploadView : BaseDialogView
    {
        public AutoLogUploadView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AutoLogUploadView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
