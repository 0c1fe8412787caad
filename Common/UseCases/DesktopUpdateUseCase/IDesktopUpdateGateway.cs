/*
 * Declares an empty interface with no members to implement.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase
{
    public interface IDesktopUpdateGateway
    {
    }
}
