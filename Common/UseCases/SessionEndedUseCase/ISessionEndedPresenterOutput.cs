/*
 * Adds one call that hands the session-ended page its display data.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
        void SetData(SessionEndedDto dto);
    }
}
