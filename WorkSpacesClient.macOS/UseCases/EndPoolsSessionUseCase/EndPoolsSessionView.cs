/*
 * Native-backed view for the end-pools-session dialog; its two constructors let the Objective-C
 * runtime create it from a native handle or an archive.
 */
using AppKit;

using Foundation;

namespace WorkSpacesClient.macOS.UseCases.EndPoolsSessionUseCase;

[Register(nameof(EndPoolsSessionView))]
public class EndPoolsSessionView : NSView
{
    public EndPoolsSessionView(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public EndPoolsSessionView(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    private void Initialize()
    {
    }
}
