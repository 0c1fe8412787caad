using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    public class BeginPreSessionPresenter : PresenterBase<IBeginPreSessionPresenterOutput>, IBeginPreSessionPresenterInput
    {
        private WarpdriveSuccessAuthCredentials _warpDriveAuthInfo;

        public StartUpConfigDto StartUpConfigDto { get; set; }

        public void SetWarpDriveAuthInfo(WarpdriveSuccessAuthCredentials warpDriveAuthInfo)
        {
            _warpDriveAuthInfo = warpDriveAuthInfo;
        }

        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
