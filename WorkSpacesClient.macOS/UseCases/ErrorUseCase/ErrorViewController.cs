/*
 * Error screen that the presenter fills through SetErrorContext. That call sets the title in the
 * error colour and sets the message. It decides whether an action, reconnect or
 * change-registration control appears, wires the back-to-login link to the presenter, and picks a
 * no-network, informational or error icon. ViewWillAppear resets the icon to the error image, so
 * the context's icon stays only if SetErrorContext runs after the view appears. The chosen image
 * is held in _statusIcon and disposed in OnDispose.
 */
using System;

using AppKit;

using Foundation;

using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.macOS.UseCases.ErrorUseCase;

[Register(nameof(ErrorViewController))]
public class ErrorViewController : BaseWorkspaceStatusViewController<IErrorPresenterInput>, IErrorPresenterOutput
{
    private NSImage _statusIcon;

    public ErrorViewController(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }
    [Export("initWithCoder:")]
    public ErrorViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    } 

    public ErrorViewController() : base()
    {
        Initialize();
    }
    private void Initialize()
    {
    }

    public void SetErrorContext(ErrorUiContextDTO context)
    {
        Title.StringValue = context.ErrorTitle ?? string.Empty;
        Title.TextColor = Style.TITLE_ERROR_FONT_COLOR;

        Message.StringValue = context.LocalizedErrorDescription ?? string.Empty;

        // Only ButtonType.Restart keeps the action button visible, with the refresh label. Any
        // other non-None type shows the button, attaches the handler and then hides it again.
        // Example: Restart shows Refresh, while another type ends hidden.
        if (context.ActionButtonType != ButtonType.None)
        {
            ActionButton.Hidden = false;
            ActionButton.Activated += (object sender, EventArgs arg) =>
            {
                // A context without ButtonAction makes the click do nothing.
                context.ButtonAction?.Invoke();
            };

            if (context.ActionButtonType == ButtonType.Restart)
            {
                ActionButton.Title = LocalizedStrings.REFRESH_BUTTON;
            }
            else
            {
                ActionButton.Hidden = true;
            }
        }
        else if (context.ShouldShowReconnectButton)
        {
            SetReconnectButton();
        }
        else
        {
            HideActionButton();
        }

        BackToLoginLink.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.BACK_TO_LOGIN_PAGE, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
        BackToLoginLink.Activated += (object sender, EventArgs e) =>
        {
            Presenter.NavigateToBeginPreSessionUseCase();
        };
        // The link is always wired but shown only when the context asks for it.
        BackToLoginLink.Hidden = !context.ShouldShowBackToLogin;

        if (context.ShouldShowChangeRegistrationButton)
        {
            SetChangeRegistrationLink();
        }

        // The no-network icon takes priority over the informational one; the error icon is the
        // fallback.
        if (context.ShouldShowNoNetworkIcon)
        {
            _statusIcon = NSImage.ImageNamed("nonetwork");
        }
        else if (context.ShouldShowInfomationalIcon)
        {
            _statusIcon = NSImage.ImageNamed("Info");
        }
        else {
            _statusIcon = NSImage.ImageNamed("error");
        }

        AnimatableStatusIcon.ResetToStaticImage(_statusIcon);
    }

    public override void ViewWillAppear()
    {
        base.ViewWillAppear();
        _statusIcon = NSImage.ImageNamed("error");
        AnimatableStatusIcon.ResetToStaticImage(_statusIcon);
    }

    public override void OnDispose()
    {
        if (_statusIcon != null)
        {
            _statusIcon.Dispose();
            _statusIcon = null;
        }
        base.OnDispose();
    }

    public new BaseWorkspaceStatusView View
    {
        get { return (BaseWorkspaceStatusView)base.View; }
    }
}
