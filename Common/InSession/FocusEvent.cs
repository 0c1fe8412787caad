/*
 * Relays window focus gains and losses. Each Publish method raises its event synchronously on the
 * caller's thread and does nothing when there are no subscribers.
 */
namespace WorkSpacesClient.Common.InSession
{
    public class FocusEvent
    {
        public event EventHandler GotFocus;

        public event EventHandler LostFocus;

        public void PublishGotFocus()
        {
            GotFocus?.Invoke(this, EventArgs.Empty);
        }

        public void PublishLostFocus()
        {
            LostFocus?.Invoke(this, EventArgs.Empty);
        }
    }
}
