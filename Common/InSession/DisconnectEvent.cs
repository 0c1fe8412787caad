/*
 * Declares a disconnect event class that has no members or behavior.
 */
namespace WorkSpacesClient.Common.InSession
{
    public class DisconnectEvent
    {
    }
}
