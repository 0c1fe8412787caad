/*
 * Modal variant of the dialog window controller, registered for the Objective-C runtime and
 * loading the ModalDialogWindow nib through the DialogService constructor. When the window closes
 * it runs the base close handling, then calls NSApplication StopModal so a pending RunModal call
 * on the application returns.
 */
using AppKit;
using Foundation;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS;

[Register("ModalDialogWindowController")]
public class ModalDialogWindowController<TPresenter> : BaseDialogWindowController<TPresenter>
{
    public ModalDialogWindowController(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialise();
    }
    [Export("initWithCoder:")]
    public ModalDialogWindowController(NSCoder coder) : base(coder)
    {
        Initialise();
    }

    public ModalDialogWindowController(DialogService dialogService) : base(dialogService, "ModalDialogWindow")
    {
        Initialise();
    }

    void Initialise()
    {

    }
    
    [Export("windowWillClose:")]
    public new void WindowWillClose(NSNotification notification)
    {
        base.WindowWillClose(notification);
        NSApplication.SharedApplication.StopModal();
    }

    /// <summary>
    /// The cast throws InvalidCastException if the loaded window is not a ModalDialogWindow.
    /// </summary>
    public new ModalDialogWindow Window => (ModalDialogWindow)base.Window;
}
