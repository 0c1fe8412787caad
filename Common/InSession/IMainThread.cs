/*
 * Declares running a delegate on the application's main thread.
 */
namespace WorkSpacesClient.Common.InSession
{
    public interface IMainThread
    {
        void ExecuteOnMainThread(Action action);
    }
}
