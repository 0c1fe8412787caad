/*
 * Workspace-status screen that reports a successful rebuild or compute-type change. Both methods
 * set a localized title and then call SetSuccessUI, which colours the title green, clears the
 * message and swaps the animated status icon for the static success image.
 */
using AppKit;

using Foundation;

using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.macOS.UseCases.DisplayWorkspaceStatusUseCase;

public class DisplayWorkspaceStatusViewController : BaseWorkspaceStatusViewController<IDisplayWorkspaceStatusPresenterInput>, IDisplayWorkspaceStatusPresenterOutput
{
    public DisplayWorkspaceStatusViewController(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public DisplayWorkspaceStatusViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    public DisplayWorkspaceStatusViewController() : base()
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    public void ShowRebuildSuccess()
    {
        SetTitle(LocalizedStrings.REBUILD_SUCCEEDED);
        SetSuccessUI();
    }

    public void ShowChangeComputeTypeSuccess()
    {
        SetTitle(LocalizedStrings.UPDATE_SUCCEEDED);
        SetSuccessUI();
    }

    private void SetSuccessUI()
    {
        Title.TextColor = NSColor.FromRgb(30, 137, 0);
        // Clearing the message removes any text left from an earlier status.
        SetMessage("");
        AnimatableStatusIcon.ResetToStaticImage(NSImage.ImageNamed("success"));
    }
}
