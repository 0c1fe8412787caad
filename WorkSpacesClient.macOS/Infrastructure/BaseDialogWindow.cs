/*
 * Window base for dialogs that exposes close and title operations through IDialogWindow and sets a
 * titled, closable frame.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.macOS.Infrastructure;

[Register("BaseDialogWindow")]
public class BaseDialogWindow : BaseWindow, IDialogWindow {
    public BaseDialogWindow(NativeHandle handle) : base(handle) {
        Initialize();
    }

    [Export("initWithCoder:")]
    public BaseDialogWindow(NSCoder coder) : base(coder) {
        Initialize();
    }

    public bool CloseWhenDeactivated { get; set; } = false;

    public void CloseWindow()
     => Close();

    public void SetTitle(string title)
     => Title = title;

    void Initialize() {
        // Assigning the mask replaces any flags from the nib, so the window has no resize or
        // minimize controls.
        StyleMask = NSWindowStyle.Closable | NSWindowStyle.Titled;
    }
}
