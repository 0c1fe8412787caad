/*
 * Declares an empty interface, so implementing it requires no members.
 */
namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    public interface IInstanceSettingsInteractor
    {
    }
}
