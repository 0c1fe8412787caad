namespace WorkSpacesClient.macOS.InSession.Mouse
{
    // Runs at most one action per interval and drops the ones that come sooner.
    public class UiThrottler
    {
        private readonly TimeSpan _interval;
        /// <summary>
        /// MinValue lets the first call always run.
        /// </summary>
        private DateTime _lastRun = DateTime.MinValue;

        public UiThrottler(TimeSpan interval)
        {
            _interval = interval;
        }

        public void Throttle(Action action)
        {
            var now = DateTime.UtcNow;
            if (now - _lastRun < _interval)
            {
                return;
            }
            // The interval is measured from the last action that ran, not from the last call.
            _lastRun = now;
            action();
        }
    }
}
