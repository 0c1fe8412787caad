/*
 * Backs the health-check dialog view under the Objective-C name HealthCheckView; both native
 * constructors call Initialize, and Initialize has an empty body.
 */
using System.Diagnostics.Tracing;
using System.Net.Mime;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.HealthCheckUseCase;

[Register("HealthCheckView")]
public class HealthCheckView : BaseDialogView
{
    public HealthCheckView(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public HealthCheckView(NSCoder coder) : base(coder)
    {
        Initialize();
    }
    
    private void Initialize()
    {
    }
    
    void ReleaseDesignerOutlets()
    {
    }
}
