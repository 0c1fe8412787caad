/*
 * Sends a session-termination resource action through the self-service interactor. Only if that
 * call succeeds does it close the view and then disconnect through the menu action; a
 * ResourceActionException instead shows a localized error without retry. BeginUseCase does
 * nothing, so all the work starts when the view calls Terminate.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.MenuUseCase;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase
{
    // Ends the session on the service side (the sign-in goes with it), then disconnects the stream.
    public class TerminateUseCase : PresenterBase<ITerminateUseCaseOutput>, ITerminateUseCaseInput
    {
        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly IDisconnectWorkspaceMenuAction _disconnectAction;

        public TerminateUseCase(SelfServiceInteractor selfServiceInteractor, IDisconnectWorkspaceMenuAction disconnectAction)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _disconnectAction = disconnectAction;
        }

        public async void Terminate()
        {
            try
            {
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest { Action = ResourceActionType.TERMINATE_SESSION });
                // Closing comes before disconnecting, and neither runs when the action throws.
                Output.Close();
                _disconnectAction.DisconnectWorkspace();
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
