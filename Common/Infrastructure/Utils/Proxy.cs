/*
 * A proxy type with no members besides one shared instance, Empty.
 */
namespace WorkSpacesClient.Common.Infrastructure.Utils
{
    public class Proxy
    {
        public static Proxy Empty { get; } = new Proxy();
    }
}
