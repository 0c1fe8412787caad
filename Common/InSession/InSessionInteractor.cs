/*
 * Declares an in-session interactor class with no members.
 */
namespace WorkSpacesClient.Common.InSession
{
    public class InSessionInteractor
    {
    }
}
