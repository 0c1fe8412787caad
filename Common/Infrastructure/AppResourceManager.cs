/*
 * Declares the application's resource manager, implementing the member-less IResourceManager.
 */
namespace WorkSpacesClient.Common.Infrastructure
{
    public class AppResourceManager : IResourceManager
    {
    }
}
