/*
 * Declares an interface with no members, so implementing it requires no code.
 */
namespace WorkSpacesClient.Common.AccessService
{
    public interface IThinClient
    {
    }
}
