/*
 * Root view of the increase-volume-size dialog, registered by name for nib loading and derived
 * from BaseDialogView; Initialize is an empty hook.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;


namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    [Register("IncreaseVolumeSizeView")]
    public class IncreaseVolumeSizeView : BaseDialogView
    {
        public IncreaseVolumeSizeView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public IncreaseVolumeSizeView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
    }
}
