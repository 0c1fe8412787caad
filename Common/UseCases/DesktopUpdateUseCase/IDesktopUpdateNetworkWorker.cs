/*
 * Declares an empty interface; implementers provide no members.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateNetworkWorker
    {
    }
}
