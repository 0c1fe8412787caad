/*
 * Marker interface for the idle disconnect presenter's input, adding nothing to the base.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout
{
    public interface IIdleDisconnectTimeoutPresenterInput : IPresenterInputBase
    {
    }
}
