/*
 * Adds nothing to the base status output; the provisioning page uses only the base members.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    public interface ISessionProvisionPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
    }
}
