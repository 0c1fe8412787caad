/*
 * A window class registered with the Objective-C runtime so nibs can create it; both constructors
 * pass straight to the base dialog window, and no behaviour is added.
 */
using Foundation;
using AppKit;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS
{
    [Register("ModalDialogWindow")]
    public class ModalDialogWindow : BaseDialogWindow
    {
        #region Constructors

        public ModalDialogWindow(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ModalDialogWindow(NSCoder coder) : base(coder)
        {
        }

        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
