/*
 * Root view of the change-compute-type dialog, registered by name for nib loading and derived from
 * BaseDialogView; its own Initialize and ReleaseDesignerOutlets methods are empty.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    [Register("ChangeComputeTypeView")]
    public class ChangeComputeTypeView : BaseDialogView
    {
        public ChangeComputeTypeView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ChangeComputeTypeView(NSCoder coder) : base(coder)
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
