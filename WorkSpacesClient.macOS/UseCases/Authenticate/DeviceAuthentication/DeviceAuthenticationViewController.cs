using AppKit;
using Foundation;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.macOS.UI;

/*
    To quickly fix a storyboard name mismatch use "Show Identity Inspector" to see where
    this C# class is being used in the storyboard. The storyboard can then be opened and the class
    can then be selected for the scene and renamed in the identity inspector.
*/
namespace WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;

/// <summary>
/// Registered under the class name itself, so renaming the class changes the Objective-C name the
/// storyboard has to match.
/// </summary>
[Register(nameof(DeviceAuthenticationViewController))]
public class DeviceAuthenticationViewController : BaseTrasitionPageController<IDeviceAuthenticationPresenterInput>,
    IDeviceAuthenticationPresenterOutput
{
    [Outlet]
    private NSTextField StatusTextField { get; set; }
    
    /// <summary>
    /// Disposes the status field wrapper and clears it. A second call does nothing.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (StatusTextField != null)
        {
            StatusTextField.Dispose();
            StatusTextField = null;
        }
    }
}
