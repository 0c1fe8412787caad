/*
 * Controls the rebuild confirmation dialog. ViewWillAppear sets the two button titles and five
 * explanatory paragraphs from localized strings. Rebuild forwards to the presenter and Cancel
 * closes the window. The presenter's output is served by Close, CloseDialog and two error methods,
 * which both show the same warning sheet. The dialog's background is painted on every layout.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebuildUseCase;

[Register("RebuildViewController")]
public class RebuildViewController : BaseViewController<IRebuildPresenterInput>, IRebuildPresenterOutput
{
    public override string Title => LocalizedStrings.REBUILD_WORKSPACE;

    public RebuildViewController(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public RebuildViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    /// <summary>
    /// Loads the RebuildView nib from the main bundle.
    /// </summary>
    public RebuildViewController() : base("RebuildView", NSBundle.MainBundle)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    public override void ViewWillAppear()
    {
        base.ViewWillAppear();

        this.CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
        this.RebuildButton.Title = LocalizedStrings.REBUILD_BUTTON;


        // Each paragraph has its own outlet and its own localized key. Adding a paragraph
        // therefore needs a new text field in the nib, an outlet, a string key and a line here.
        this.Paragraph_1.StringValue = LocalizedStrings.REBUILD_DIALOG_PARAGRAPH_1;
        this.Paragraph_2.StringValue = LocalizedStrings.REBUILD_DIALOG_PARAGRAPH_2;
        this.Paragraph_3.StringValue = LocalizedStrings.REBUILD_DIALOG_PARAGRAPH_3;
        this.Paragraph_4.StringValue = LocalizedStrings.REBUILD_DIALOG_PARAGRAPH_4;
        this.Paragraph_5.StringValue = LocalizedStrings.REBUILD_DIALOG_PARAGRAPH_5;

    }

    /// <summary>
    /// The background color is set on layout rather than on appear, so it is applied again whenever
    /// the view lays out.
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
    /// Calls Close, so both methods close the hosting window in the same way.
    /// </summary>
    public void CloseDialog()
    {
        Close();
    }

    /// <summary>
    /// No retry button is offered; this shows the same single-OK alert as ShowErrorWithoutRetry.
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

        // Shown as a sheet on the dialog's window. The empty completion handler means dismissing
        // the alert leaves the dialog open.
        alert.BeginSheet(View.Window, () => { });
    }
    
    public new RebuildView View => (RebuildView)base.View;


    [Outlet] private NSButton CancelButton { get; set; }

    [Outlet] private NSTextField Paragraph_1 { get; set; }

    [Outlet] private NSTextField Paragraph_2 { get; set; }

    [Outlet] private NSTextField Paragraph_3 { get; set; }

    [Outlet] private NSTextField Paragraph_4 { get; set; }

    [Outlet] private NSTextField Paragraph_5 { get; set; }

    [Outlet] private NSButton RebuildButton { get; set; }

    [Action("CancelClickAction:")]
    private void CancelClickAction(NSButton sender)
    {
        Close();
    }

    [Action("RebuildClickAction:")]
    private void RebuildClickAction(NSButton sender)
    {
        // The dialog stays open here. Closing or showing an error is left to the presenter,
        // through the output methods above.
        Presenter.Rebuild();
    }

    /// <summary>
    /// Disposes every connected outlet and clears its reference, skipping null outlets.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (Paragraph_1 != null)
        {
            Paragraph_1.Dispose();
            Paragraph_1 = null;
        }

        if (Paragraph_2 != null)
        {
            Paragraph_2.Dispose();
            Paragraph_2 = null;
        }

        if (Paragraph_3 != null)
        {
            Paragraph_3.Dispose();
            Paragraph_3 = null;
        }

        if (Paragraph_4 != null)
        {
            Paragraph_4.Dispose();
            Paragraph_4 = null;
        }

        if (Paragraph_5 != null)
        {
            Paragraph_5.Dispose();
            Paragraph_5 = null;
        }

        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }

        if (RebuildButton != null)
        {
            RebuildButton.Dispose();
            RebuildButton = null;
        }
    }
}
