// Stand-in for Apple's Foundation binding (.NET for macOS): timers, fired by the main loop.
namespace Foundation
{
    public class NSTimer : NSObject
    {
        MainLoop.LoopTimer _timer;

        /// <summary>
        /// Scheduled on the main loop from any thread, not on the calling thread's run loop.
        /// </summary>
        public static NSTimer CreateRepeatingScheduledTimer(TimeSpan interval, Action<NSTimer> block)
        {
            var timer = new NSTimer();
            timer._timer = MainLoop.Schedule(interval, interval, () => block(timer));
            return timer;
        }

        public void Invalidate() => _timer?.Cancel();
    }
}
