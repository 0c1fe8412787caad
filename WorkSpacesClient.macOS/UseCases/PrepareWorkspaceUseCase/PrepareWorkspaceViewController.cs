/*
 * Shows workspace preparation status through the shared status controller; its only added
 * behaviour is passing cancel to the presenter's CancelOperation.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;
using AppKit;
using CoreImage;
using Foundation;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;

[Register("PrepareWorkspaceViewController")]
public partial class PrepareWorkspaceViewController : BaseWorkspaceStatusViewController<IPrepareWorkspacePresenterInput>, IPrepareWorkspacePresenterOutput
{
    public override void CancelHandler(object? sender, EventArgs args)
    {
        Presenter.CancelOperation();
    }
}
