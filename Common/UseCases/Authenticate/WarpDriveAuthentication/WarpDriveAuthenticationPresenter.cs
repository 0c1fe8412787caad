using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public class WarpDriveAuthenticationPresenter : PresenterBase<IWarpDriveAuthenticationPresenterOutput>, IWarpDriveAuthenticationPresenterInput
    {
        private WarpDriveAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;

        public void Initialise(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto = null)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public string CreateLegalBannerHtmlString(string legalText, bool isCobranded, string legalTextViewer)
        {
            throw new NotImplementedException();
        }

        public void HandleJSCallback(string message)
        {
            throw new NotImplementedException();
        }

        public void PauseAuthPageRefresh()
        {
            throw new NotImplementedException();
        }

        public void Retry()
        {
            throw new NotImplementedException();
        }

        public void SelectRegistrationCode()
        {
            throw new NotImplementedException();
        }

        public Task SetRememberMeFromUiAsync(bool userEnabled)
        {
            throw new NotImplementedException();
        }

        public bool ShouldStopNavigating(Uri url)
        {
            throw new NotImplementedException();
        }

        public void StartAuthPageRefresh()
        {
            throw new NotImplementedException();
        }

        public void WebPageNavigating(Uri url)
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
