/*
 * Drives the session provisioning page. Initialise must supply the allocated resource before
 * BeginUseCase, which shows the user, registration code, title and cancel button and then awaits
 * the gateway. On success it routes to streaming with the prepared resource. On failure it shows a
 * fixed localized error, with sign-in and change-registration links in place of the action button.
 * CancelOperation and Dispose share one token source, so a cancel ends the pending call without an
 * error display.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    // Provisions a PCoIP session on the allocated workspace, then hands the prepared resource to the streaming use case.
    public class SessionProvisionPresenter : PresenterBase<ISessionProvisionPresenterOutput>, ISessionProvisionPresenterInput
    {
        private readonly ISessionProvisionRouter _router;
        private readonly ISessionProvisionGateway _gateway;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private PcoipAllocatedResource _allocatedResource;

        public SessionProvisionPresenter(ISessionProvisionRouter router, ISessionProvisionGateway gateway)
        {
            _router = router;
            _gateway = gateway;
        }

        public void Initialise(PcoipAllocatedResource pcoipAllocatedResource)
        {
            _allocatedResource = pcoipAllocatedResource;
        }

        public override async Task BeginUseCase()
        {
            Output.SetUsername(_allocatedResource.Username);
            Output.SetRegistrationCode(_allocatedResource.RegistrationCode);
            Output.SetTitle(LocalizedStrings.SESSION_PROVISION_TITLE);
            Output.SetCancelButton();

            PreparedResource resource;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the Output calls below
                // run where they did before the await.
                resource = await _gateway.ProvisionPcoipSessionAsync(_allocatedResource, _cancellation.Token).ConfigureAwait(true);
            }
            catch (OperationCanceledException) when (_cancellation.IsCancellationRequested)
            {
                // Reached only when this presenter's own token was cancelled; any other
                // OperationCanceledException falls through to the failure branch.
                Log.Info("PCoIP session provisioning cancelled");
                return;
            }
            catch (Exception e)
            {
                // Every other exception ends here, including SessionProvisionException and
                // deserialization errors; the details go only to the log, and the user sees the
                // fixed message.
                Log.Error($"PCoIP session provisioning for {_allocatedResource.WorkspaceId} failed: {e.Message}");
                Output.HideActionButton();
                Output.ShowErrorWithoutRetry(LocalizedStrings.SESSION_PROVISION_FAILED);
                Output.SetLoginLink();
                Output.SetChangeRegistrationLink();
                return;
            }

            Log.Info($"PCoIP session {resource.SessionId} provisioned on {resource.Ip}:{resource.Port}");
            _router.NavigateToStreamingUseCase(resource);
        }

        public void CancelOperation()
        {
            // Navigation to the session-ended page happens right away, without waiting for the
            // provisioning call to notice the cancel.
            _cancellation.Cancel();
            _router.NavigateToSessionEndedUseCase();
        }

        public override void Dispose()
        {
            _cancellation.Cancel();
            base.Dispose();
        }

        public void NavigateToBeginPreSessionUseCase()
        {
            _router.NavigateToBeginPreSessionUseCase();
        }

        public void NavigateToReconnectUseCase()
        {
            _router.NavigateToReconnectUseCase();
        }

        public void NavigateToRegistrationUseCase()
        {
            _router.NavigateToRegisterUseCase();
        }
    }
}
