/*
 * Table cell for one compute type in the change-compute-type dialog: an option button, a
 * description and an in-use label from the nib, plus the raw value it stands for.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    [Register("ComputeTypeViewItem")]
    public class ComputeTypeViewItem : NSTableCellView
    {
        [Outlet]
        public NSButton ComputeTypeOption { get; set; }
        [Outlet]
        public NSTextField ComputeTypeDescription { get; set; }
        [Outlet]
        public NSTextField InUseLabel { get; set;  }
        /// <summary>
        /// Full value of the type, set by the controller; the option button shows only its short
        /// form, and this value is what goes to the presenter.
        /// </summary>
        public string ComputeTypeValue { get; set; } 


        public ComputeTypeViewItem(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ComputeTypeViewItem(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public ComputeTypeViewItem()
        {
        }

        void Initialize()
        {
        }
    }
}
