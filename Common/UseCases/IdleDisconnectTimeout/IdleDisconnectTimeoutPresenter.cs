using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout
{
    public class IdleDisconnectTimeoutPresenter : PresenterBase<IIdleDisconnectTimeoutPresenterOutput>, IIdleDisconnectTimeoutPresenterInput
    {
        public override Task BeginUseCase()
        {
            throw new NotImplementedException();
        }
    }
}
