using WorkSpacesClient.Common.AccessService;

namespace WorkSpacesClient.macOS
{
    // A Mac is a full client, not a managed thin-client device.
    public class DefaultThinClient : IThinClient
    {
    }
}
