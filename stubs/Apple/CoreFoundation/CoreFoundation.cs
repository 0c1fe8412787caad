// Stand-in for Apple's CoreFoundation binding (.NET for macOS): string/array handles, proxy settings and the main dispatch queue.
using System.Diagnostics;
using Foundation;
using ObjCRuntime;

namespace CoreFoundation
{
    public class CFString
    {
        public static NativeHandle CreateNative(string value) => value == null ? NativeHandle.Zero : new NSString(value).Handle;

        public static void ReleaseNative(NativeHandle handle) => Runtime.GetNSObject(handle)?.Dispose();

        public static string FromHandle(NativeHandle handle) => NSString.FromHandle(handle);
    }

    public class CFArray
    {
        public static T[] ArrayFromHandle<T>(NativeHandle handle) where T : class, INativeObject =>
            Runtime.GetNSObject<NSArray>(handle)?.Items.Select(i => i as T).ToArray();

        public static string[] StringArrayFromHandle(NativeHandle handle) =>
            Runtime.GetNSObject<NSArray>(handle)?.Items.Select(i => i?.ToString()).ToArray();
    }

    public static class CFNetwork
    {
        // The system proxy here is the one named by the http_proxy environment variable.
        public static CFProxySettings GetSystemProxySettings()
        {
            var variable = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            if (string.IsNullOrEmpty(variable) || !Uri.TryCreate(variable.Contains("://") ? variable : "http://" + variable, UriKind.Absolute, out var proxy))
            {
                return new CFProxySettings();
            }
            return new CFProxySettings { HTTPEnable = true, HTTPProxy = proxy.Host, HTTPPort = proxy.Port };
        }
    }

    public class CFProxySettings
    {
        internal CFProxySettings() { }

        public bool HTTPEnable { get; internal init; }

        public string HTTPProxy { get; internal init; }

        public int HTTPPort { get; internal init; }

        /// <summary>
        /// Proxy auto-configuration is always reported off with a null URL, whatever the
        /// environment holds, whereas CFNetwork reports the system's own auto-configuration
        /// settings.
        /// </summary>
        public bool ProxyAutoConfigEnable => false;

        public string ProxyAutoConfigURLString => null;
    }

    public readonly struct DispatchTime
    {
        readonly long _nanoseconds;

        DispatchTime(long nanoseconds)
        {
            _nanoseconds = nanoseconds;
        }

        public DispatchTime(DispatchTime when, long deltaNanoseconds) : this(when._nanoseconds + deltaNanoseconds) { }

        public static DispatchTime Now => new DispatchTime((long)(Stopwatch.GetTimestamp() * (1e9 / Stopwatch.Frequency)));

        internal TimeSpan FromNow => TimeSpan.FromTicks((_nanoseconds - Now._nanoseconds) / 100);
    }

    public sealed class DispatchQueue
    {
        DispatchQueue() { }

        public static DispatchQueue MainQueue { get; } = new DispatchQueue();

        public void DispatchAsync(Action action) => MainLoop.Post(action);

        public void DispatchAfter(DispatchTime when, Action action) => MainLoop.Schedule(when.FromNow, TimeSpan.Zero, action);
    }
}
