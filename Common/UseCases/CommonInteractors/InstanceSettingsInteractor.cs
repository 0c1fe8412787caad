/*
 * An empty class implementing the empty interface; it holds no state.
 */
namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    public class InstanceSettingsInteractor : IInstanceSettingsInteractor
    {
    }
}
