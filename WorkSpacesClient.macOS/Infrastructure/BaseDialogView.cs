/*
 * An NSView subclass for dialog content; both of its constructors call an empty Initialize step.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.Infrastructure;

public class BaseDialogView : NSView {
    public BaseDialogView(NativeHandle handle) : base(handle) {
        Initialize();
    }

    [Export("initWithCoder:")]
    public BaseDialogView(NSCoder coder) : base(coder) {
        Initialize();
    }

    void Initialize() {

    }
}
