/*
 * Table cell view for one running-mode row, giving outside code a radio button, a description
 * field and an in-use label that the nib connects as outlets. Both constructors run the empty
 * Initialize hook.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    [Register ("RunningModeCellView")]
    public class RunningModeCellView : NSTableCellView
    {
        public RunningModeCellView (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public RunningModeCellView (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        void Initialize ()
        {
        }

        [Outlet]
        public NSButton RunningModeRadioButton { get; set; }
        
        [Outlet]
        public NSTextField RunningModeDescription { get; set; }
        
        [Outlet]
        public NSTextField InUseLabel { get; set; }
    }
}
