/*
 * Concrete dialog controller that loads the nib named DialogWindow through the base DialogService
 * constructor. It exposes that controller's window typed as DialogWindow.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS
{
    [Register("DialogWindowController")]
    public class DialogWindowController<TPresenter> : BaseDialogWindowController<TPresenter>
    {
        public DialogWindowController(NativeHandle handle) : base(handle)
        {
            Initialise();
        }

        [Export("initWithCoder:")]
        public DialogWindowController(NSCoder coder) : base(coder)
        {
            Initialise();
        }

        public DialogWindowController(DialogService dialogService) : base(dialogService, "DialogWindow")
        {
            Initialise();
        }

        private void Initialise()
        {
        }

        /// <summary>
        /// The cast requires the nib's window to be a DialogWindow; any other window type throws
        /// InvalidCastException here.
        /// </summary>
        public new DialogWindow Window => (DialogWindow)base.Window;
    }
}
