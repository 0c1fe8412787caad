/*
 * Asks the service to reboot the session's workspace. Success closes the view, while a service
 * error shows a localized message instead. Nothing is loaded on start.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public class RebootPresenter : PresenterBase<IRebootPresenterOutput>, IRebootPresenterInput
    {
        private readonly SelfServiceInteractor _selfServiceInteractor;

        public RebootPresenter(SelfServiceInteractor selfServiceInteractor)
        {
            _selfServiceInteractor = selfServiceInteractor;
        }

        public async void Reboot()
        {
            try
            {
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest { Action = ResourceActionType.REBOOT });
                // Reached only when the request succeeded; after a ResourceActionException the
                // view stays open with the message.
                Output.Close();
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
