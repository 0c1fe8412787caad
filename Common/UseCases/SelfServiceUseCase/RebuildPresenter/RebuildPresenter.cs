/*
 * Asks the service to rebuild the session's workspace, then closes the dialog and routes to the
 * workspace status view with the rebuild action. Nothing is loaded on start.
 */
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using SelfService = WorkSpacesClient.Common.Constants.Constants.SelfService;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public class RebuildPresenter : PresenterBase<IRebuildPresenterOutput>, IRebuildPresenterInput
    {
        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly IInSessionRouter _inSessionRouter;

        public RebuildPresenter(SelfServiceInteractor selfServiceInteractor, IInSessionRouter inSessionRouter)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _inSessionRouter = inSessionRouter;
        }

        public async void Rebuild()
        {
            try
            {
                // PerformAsync also replaces the interactor's stored details with the service's
                // answer.
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest { Action = ResourceActionType.REBUILD });
                Output.CloseDialog();
                // The status view is told which action led to it. A service error skips both steps
                // and shows a localized message instead.
                _inSessionRouter.NavigateToDisplayWorkspaceStatusUseCase(SelfService.Action.Rebuild);
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }

        public override Task BeginUseCase()
        {
            return Task.CompletedTask;
        }
    }
}
