using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public class SSOAuthenticationPresenter : PresenterBase<ISSOAuthenticationPresenterOutput>, ISSOAuthenticationPresenterInput
    {
        private SSOAuthenticationMethod _method;
        private StartUpConfigDto _startUpConfigDto;

        public void Initialise(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            _method = method;
            _startUpConfigDto = startUpConfigDto;
        }

        public void NavigateToPageLoadedTimeOutErrorPage()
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

        public void StartAuthPageRefresh()
        {
            throw new NotImplementedException();
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
