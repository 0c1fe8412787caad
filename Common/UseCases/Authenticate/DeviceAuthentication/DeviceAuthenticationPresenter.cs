/*
 * Shows the verifying title and runs device authentication. On success it moves the shared
 * AuthenticateManager on to its next method; on failure it routes to an error screen saying the
 * device isn't trusted.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public class DeviceAuthenticationPresenter : PresenterBase<IDeviceAuthenticationPresenterOutput>, IDeviceAuthenticationPresenterInput
    {
        private readonly IDeviceAuthenticationInteractor _interactor;
        private readonly AuthenticateManager _authenticateManager;
        private readonly IAuthenticateRouter _router;
        private DeviceAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;

        public DeviceAuthenticationPresenter(IDeviceAuthenticationInteractor interactor, AuthenticateManager authenticateManager, IAuthenticateRouter router)
        {
            _interactor = interactor;
            _authenticateManager = authenticateManager;
            _router = router;
        }

        public void Initialise(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public override async Task BeginUseCase()
        {
            // The title is set before awaiting, so it shows while the requests run.
            Output.SetTitle(LocalizedStrings.VERIFYING_DEVICE);
            try
            {
                await _interactor.AuthenticateAsync().ConfigureAwait(true);
            }
            catch (Exception e) when (e is HttpRequestException || e is AuthenticateException || e is OperationCanceledException)
            {
                Log.Error("Device authentication failed", e);
                // The presenter can be disposed while awaiting; navigating then would act for a
                // screen that is already gone, so it stops without navigating.
                if (!IsDisposed)
                {
                    _router.NavigateToErrorUseCase(new ErrorContextDto
                    {
                        Title = LocalizedStrings.SIGN_IN_FAILED_TITLE,
                        Message = LocalizedStrings.DEVICE_NOT_TRUSTED
                    });
                }
                return;
            }
            if (!IsDisposed)
            {
                // Hands control back to the queue, which opens the next method or completes.
                _authenticateManager.ProceedToNext();
            }
        }
    }
}
