/*
 * An empty interface that declares no members for implementers to provide.
 */
namespace WorkSpacesClient.Common.UseCases.AddInsUseCase
{
    public interface IAddInsManager
    {
    }
}
