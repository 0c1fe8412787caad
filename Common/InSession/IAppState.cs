/*
 * Declares setting one application state flag on or off.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.InSession
{
    public interface IAppState
    {
        void UpdateAppState(WorkspaceAppState state, bool value);
    }
}
