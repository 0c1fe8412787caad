/*
 * View contract for the idle disconnect warning: it takes the time remaining and shows errors with
 * or without a retry option.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout
{
    public interface IIdleDisconnectTimeoutPresenterOutput : IPresenterOutputBase
    {
        void SetRemainingTime(int time);

        void ShowErrorWithRetry(string localizedMessage);

        void ShowErrorWithoutRetry(string localizedMessage);
    }
}
