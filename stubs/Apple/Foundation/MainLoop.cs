// Stand-in for the main run loop of Apple's Foundation/AppKit (.NET for macOS): the main thread's queue of actions and its timers.
using System.Runtime.ExceptionServices;

namespace Foundation
{
    internal static class MainLoop
    {
        static readonly object _lock = new();
        static readonly Queue<Action> _queue = new();
        static readonly List<LoopTimer> _timers = new();
        static Thread _thread;
        static bool _stopping;
        static int _depth;
        static bool _idled;

        // Runs on the main thread each time the queue has drained (the AppKit console prints what changed).
        internal static Action Idle;

        internal sealed class LoopTimer
        {
            internal long Due;
            internal long Interval;
            internal Action Action;
            internal bool Cancelled;

            public void Cancel()
            {
                lock (_lock)
                {
                    Cancelled = true;
                    _timers.Remove(this);
                }
            }
        }

        public static bool IsMainThread => Thread.CurrentThread == _thread;

        public static void Post(Action action)
        {
            lock (_lock)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
        }

        // Runs the action on the main thread and waits for it; inline when already there or when no loop runs.
        public static void Send(Action action)
        {
            if (IsMainThread || _thread == null)
            {
                action();
                return;
            }
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
            error?.Throw();
        }

        // Runs the action after the delay, then every interval until cancelled (a zero interval runs it once).
        public static LoopTimer Schedule(TimeSpan delay, TimeSpan interval, Action action)
        {
            // Times are whole milliseconds of TickCount64, so an interval under one millisecond
            // truncates to zero and the timer fires once, where an NSTimer given such an interval
            // still repeats.
            var timer = new LoopTimer
            {
                Due = Environment.TickCount64 + (long)Math.Max(0, delay.TotalMilliseconds),
                Interval = (long)interval.TotalMilliseconds,
                Action = action,
            };
            lock (_lock)
            {
                _timers.Add(timer);
                Monitor.PulseAll(_lock);
            }
            return timer;
        }

        // Makes the calling thread the main thread and runs queued actions and due timers until Stop().
        public static void Run()
        {
            var previousContext = SynchronizationContext.Current;
            lock (_lock)
            {
                _thread = Thread.CurrentThread;
                _stopping = false;
                _depth++;
            }
            SynchronizationContext.SetSynchronizationContext(new MainLoopSynchronizationContext());
            try
            {
                while (Next() is { } action)
                {
                    action();
                }
            }
            finally
            {
                lock (_lock)
                {
                    _stopping = false;
                    if (--_depth == 0)
                    {
                        _thread = null;
                    }
                }
                SynchronizationContext.SetSynchronizationContext(previousContext);
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                _stopping = true;
                Monitor.PulseAll(_lock);
            }
        }

        static Action Next()
        {
            lock (_lock)
            {
                while (!_stopping)
                {
                    if (_queue.Count > 0)
                    {
                        _idled = false;
                        return _queue.Dequeue();
                    }
                    var timer = _timers.MinBy(t => t.Due);
                    var now = Environment.TickCount64;
                    if (timer != null && timer.Due <= now)
                    {
                        if (timer.Interval > 0)
                        {
                            // The next due time counts from when the timer fired, so any lateness
                            // carries into later firings, whereas an NSTimer keeps to its original
                            // schedule.
                            timer.Due = now + timer.Interval;
                        }
                        else
                        {
                            _timers.Remove(timer);
                        }
                        _idled = false;
                        return () =>
                        {
                            if (!timer.Cancelled)
                            {
                                timer.Action();
                            }
                        };
                    }
                    if (Idle != null && !_idled)
                    {
                        _idled = true;
                        return Idle;
                    }
                    Monitor.Wait(_lock, timer == null ? Timeout.Infinite : (int)Math.Min(int.MaxValue, timer.Due - now));
                }
                return null;
            }
        }

        sealed class MainLoopSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => MainLoop.Send(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
