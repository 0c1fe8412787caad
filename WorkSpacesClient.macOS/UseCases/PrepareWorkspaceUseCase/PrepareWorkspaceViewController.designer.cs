using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;

partial class PrepareWorkspaceViewController
{
    [Outlet]
    NSTextField HealthStatusLabel { get; set; }

    [Outlet]
    NSImageView ProgressAnimatingImage { get; set; }

    [Outlet]
    NSTextField ProgressStatusLabel { get; set; }

    void ReleaseDesignerOutlets()
    {
        if (HealthStatusLabel != null)
        {
            HealthStatusLabel.Dispose();
            HealthStatusLabel = null;
        }

        if (ProgressAnimatingImage != null)
        {
            ProgressAnimatingImage.Dispose();
            ProgressAnimatingImage = null;
        }

        if (ProgressStatusLabel != null)
        {
            ProgressStatusLabel.Dispose();
            ProgressStatusLabel = null;
        }
    }
}
