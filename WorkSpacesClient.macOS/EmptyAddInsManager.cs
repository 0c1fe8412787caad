using WorkSpacesClient.Common.UseCases.AddInsUseCase;

namespace WorkSpacesClient.macOS
{
    // No add-ins run in the macOS client.
    public class EmptyAddInsManager : IAddInsManager
    {
    }
}
