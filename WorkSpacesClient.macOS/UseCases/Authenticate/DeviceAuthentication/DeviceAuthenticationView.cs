/*
 * A plain NSView subclass with the native-handle and coder constructors needed to build it from a
 * nib; both call an empty Initialize.
 */
using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;

public class DeviceAuthenticationView : NSView
{
    public DeviceAuthenticationView(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public DeviceAuthenticationView(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    /// <summary>
    /// Initialize private fields int the View
    /// </summary>
    private void Initialize()
    {
    }
}
