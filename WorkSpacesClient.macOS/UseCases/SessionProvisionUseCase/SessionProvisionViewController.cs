/*
 * Shows session provisioning status through the shared status controller and turns its action
 * button into a Cancel button that calls the presenter's CancelOperation.
 */
using System.CodeDom.Compiler;
using Foundation;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.macOS.UseCases.SessionProvisionUseCase;

public class SessionProvisionViewController : BaseWorkspaceStatusViewController<ISessionProvisionPresenterInput>,
    ISessionProvisionPresenterOutput
{
    public override void SetCancelButton()
    {
        ActionButton.Hidden = false;
        ActionButton.Title = LocalizedStrings.CANCEL_BUTTON;
        // The handler is added, not replaced, so each call to SetCancelButton adds another
        // CancelOperation call per click.
        ActionButton.Activated += (sender, e) =>
        {
            Presenter.CancelOperation();
        };
    }
}
