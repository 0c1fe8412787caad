using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout
{
    // The warning counts down on its own (the window manager hands it the seconds left); the presenter records that it showed.
    public class IdleDisconnectTimeoutPresenter : PresenterBase<IIdleDisconnectTimeoutPresenterOutput>, IIdleDisconnectTimeoutPresenterInput
    {
        public override Task BeginUseCase()
        {
            Log.Info("Idle disconnect warning shown");
            return Task.CompletedTask;
        }
    }
}
