/*
 * Native-backed view for the device-redirection screen; its two constructors let the Objective-C
 * runtime create it from a native handle or an archive.
 */
using AppKit;

using Foundation;

using System.CodeDom.Compiler;

namespace WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;

[Register(nameof(DesktopDeviceRedirectionView))]
public class DesktopDeviceRedirectionView : NSView
{
    public DesktopDeviceRedirectionView(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public DesktopDeviceRedirectionView(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    void Initialize()
    {
    }

    private void ReleaseDesignerOutlets()
    {
    } 
}
