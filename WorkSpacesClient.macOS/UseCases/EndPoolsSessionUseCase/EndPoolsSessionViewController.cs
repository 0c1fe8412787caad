/*
 * Dialog controller that asks the user to confirm ending a pools session. ViewWillAppear fills the
 * buttons and both text fields with localized strings and exposes the fields to accessibility as
 * selectable static text. ViewDidAppear brings the window forward, activates the app and focuses
 * the title. Cancel raises SessionTerminate with false and closes the window. End Session calls
 * the presenter's Terminate, then raises SessionTerminate with true and leaves the window open.
 */
using System;

using AppKit;

using Foundation;

using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.EndPoolsSessionUseCase;

[Register(nameof(EndPoolsSessionViewController))]
public class EndPoolsSessionViewController : BaseViewController<ITerminateUseCaseInput>, ITerminateUseCaseOutput
{       
    public override string Title => LocalizedStrings.END_SESSION;

    /// <summary>
    /// Reports the user's choice: true once termination has been requested, false on cancel. With
    /// no subscriber the choice is simply dropped.
    /// </summary>
    public event Action<bool> SessionTerminate;

    public EndPoolsSessionViewController(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public EndPoolsSessionViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    /// <summary>
    /// Loads the EndPoolsSessionView nib from the main bundle, which is where the outlets below get
    /// connected.
    /// </summary>
    public EndPoolsSessionViewController() : base("EndPoolsSessionView", NSBundle.MainBundle)
    {
        Initialize();
    }

    void Initialize()
    {
    }

    /// <summary>
    /// Hides the base View behind the typed view; the cast throws if the nib's root view is of
    /// another type.
    /// </summary>
    public new EndPoolsSessionView View
    {
        get { return (EndPoolsSessionView)base.View; }
    }

    public override void ViewWillAppear()
    {
        base.ViewWillAppear();

        CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
        EndSessionButton.Title = LocalizedStrings.END_SESSION;

        EndSessionTitle.StringValue = LocalizedStrings.END_POOLS_SESSION_DIALOG_MESSAGE;
        EndSessionTitle.AccessibilityTitle = LocalizedStrings.END_POOLS_SESSION_DIALOG_MESSAGE;
        EndSessionTitle.AccessibilityRole = NSAccessibilityRoles.StaticTextRole;
        EndSessionTitle.AccessibilityElement = true;
        EndSessionTitle.Selectable = true;

        EndSessionParagraph.StringValue = LocalizedStrings.END_POOLS_SESSION_DIALOG_MESSAGE_SUB_TEXT;
        EndSessionParagraph.AccessibilityTitle = LocalizedStrings.END_POOLS_SESSION_DIALOG_MESSAGE_SUB_TEXT;
        EndSessionParagraph.AccessibilityRole = NSAccessibilityRoles.StaticTextRole;
        EndSessionParagraph.AccessibilityElement = true;
        EndSessionParagraph.Selectable = true;
    }
    
    public override void ViewDidAppear()
    {
        base.ViewDidAppear();

        // Making the window key and activating the app while ignoring other apps brings the dialog
        // to the front even when another app is active.
        View.Window.MakeKeyAndOrderFront(null);

        NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);

        // Making the title first responder puts initial focus on the dialog message rather than on
        // a button.
        View.Window.MakeFirstResponder(EndSessionTitle);
    }

    public void Close()
    {
        View.Window.Close();
    }

    public void ShowErrorWithRetry(string localizedMessage)
    {
    }

    public void ShowErrorWithoutRetry(string localizedMessage)
    {

    }

    private void ReleaseDesignerOutlets()
    {
        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }

        if (EndSessionButton != null)
        {
            EndSessionButton.Dispose();
            EndSessionButton = null;
        }

        if (EndSessionTitle != null)
        {
            EndSessionTitle.Dispose();
            EndSessionTitle = null;
        }

        if (EndSessionParagraph != null)
        {
            EndSessionParagraph.Dispose();
            EndSessionParagraph = null;
        }
    }

    #region NSButton Actions
    [Outlet]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'
    NSButton CancelButton { get; set; }
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'

    [Outlet]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'
    NSButton EndSessionButton { get; set; }
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'

    [Outlet]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSTextField' is unsupported on: 'maccatalyst'
    NSTextField EndSessionParagraph { get; set; }
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'NSTextField' is unsupported on: 'maccatalyst'

    [Outlet]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSTextField' is unsupported on: 'maccatalyst'
    NSTextField EndSessionTitle { get; set; }
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'NSTextField' is unsupported on: 'maccatalyst'

    [Action("CancelClickAction:")]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'
    private void CancelClickAction(NSButton sender)
    {
        // Subscribers learn of the cancel before the window closes.
        SessionTerminate?.Invoke(false);
        Close();
    }
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'

    [Action("EndSessionClickAction:")]
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'NSButton' is unsupported on: 'maccatalyst'
    private void EndSessionClickAction(NSButton sender)
    {
        // Terminate is called before the event, so listeners get true only after it returns; this
        // handler does not close the window.
        Presenter.Terminate();

        SessionTerminate?.Invoke(true);
    }
    #endregion
}
