/*
 * Nib-loadable dialog window that adds nothing to BaseDialogWindow beyond the two native
 * constructors and an AwakeFromNib override that only calls the base.
 */
using Foundation;
using ObjCRuntime;
using AppKit;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient;
using WorkSpacesClient.macOS;

namespace WorkSpacesClient.macOS
{
    [Register("DialogWindow")]
    public class DialogWindow : BaseDialogWindow
    {
        public DialogWindow(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public DialogWindow(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
