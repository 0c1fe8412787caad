/*
 * Drives the reboot confirmation dialog. ViewWillAppear fills in the message and button titles,
 * the Restart button forwards to the presenter's Reboot, and Cancel closes the window. As the
 * presenter's output it offers Close and two error methods, and both error methods show the same
 * warning sheet over the dialog's window.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebootUseCase;

[Register("RebootViewController")]
public class RebootViewController : BaseViewController<IRebootPresenterInput>, IRebootPresenterOutput
{

    public override string Title => LocalizedStrings.REBOOT_WORKSPACE;

    public RebootViewController(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public RebootViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    /// <summary>
    /// Loads the RebootView nib from the main bundle.
    /// </summary>
    public RebootViewController() : base("RebootView", NSBundle.MainBundle)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    public override void ViewWillAppear()
    {
        base.ViewWillAppear();

        this.RebootConfirmationMessage.StringValue = LocalizedStrings.REBOOT_DIALOG_MESSAGE;
        this.RebootButton.Title = LocalizedStrings.RESTART_BUTTON;
        this.CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
    }

    /// <summary>
    /// The background is set during layout, so it is applied again every time the view lays out.
    /// </summary>
    public override void ViewDidLayout()
    {
        base.ViewDidLayout();
        View.WantsLayer = true;
        View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
    }

    public void Close()
    {
        View.Window.Close();
    }

    /// <summary>
    /// No retry is offered; this shows the same single-OK alert as ShowErrorWithoutRetry.
    /// </summary>
    public void ShowErrorWithRetry(string localizedMessage)
    {
        ShowErrorWithoutRetry(localizedMessage);
    }

    public void ShowErrorWithoutRetry(string localizedMessage)
    {
        var alert = new NSAlert
        {
            AlertStyle = NSAlertStyle.Warning,
            MessageText = localizedMessage,
            Icon = NSImage.ImageNamed("error")
        };

        alert.AddButton(LocalizedStrings.OK_BUTTON);

        // The alert is attached as a sheet to the dialog's window. Its completion handler is
        // empty, so dismissing the alert leaves the dialog open.
        alert.BeginSheet(View.Window, () => { });
    }

    public new RebootView View => (RebootView)base.View;


    [Outlet] private NSButton CancelButton { get; set; }

    [Outlet] private NSButton RebootButton { get; set; }

    [Outlet] private NSTextField RebootConfirmationMessage { get; set; }

    [Action("CancelAction:")]
    private void CancelAction(NSButton sender)
    {
        Close();
    }

    [Action("RebootAction:")]
    private void RebootAction(NSButton sender)
    {
        // This handler does not close the dialog itself. The presenter can respond by calling
        // Close or one of the error methods.
        Presenter.Reboot();
    }

    /// <summary>
    /// Disposes each connected outlet and sets it to null, skipping any outlet that was never
    /// connected.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (RebootConfirmationMessage != null)
        {
            RebootConfirmationMessage.Dispose();
            RebootConfirmationMessage = null;
        }

        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }

        if (RebootButton != null)
        {
            RebootButton.Dispose();
            RebootButton = null;
        }
    }
}
