/*
 * Counts frames reported through UpdateTicks and, once at least one second has passed, logs frames
 * per second for FrameRect at verbose level and starts a new count. Without a first Start the
 * stopwatch never runs, so nothing is logged.
 */
using System.Diagnostics;
using System.Drawing;

namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public class FPSCounter : IDisposable
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private int _frames;

        public Rectangle FrameRect { get; set; }

        public void Start()
        {
            _frames = 0;
            _stopwatch.Restart();
        }

        public void UpdateTicks()
        {
            _frames++;
            if (_stopwatch.ElapsedMilliseconds < 1000)
            {
                return;
            }

            // 62 frames over 1,033 ms logs 60.0.
            Log.Verbose("FPS {Fps} for frame {FrameRect}", Math.Round(_frames * 1000.0 / _stopwatch.ElapsedMilliseconds, 1), FrameRect);
            Start();
        }

        public void Dispose()
        {
            _stopwatch.Stop();
        }
    }
}
