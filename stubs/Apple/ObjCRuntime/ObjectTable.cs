// Stand-in for the Objective-C runtime's object graph (.NET for macOS): handle → object, and per object the values set by selector.
using System.Collections.Concurrent;
using Foundation;

namespace ObjCRuntime
{
    internal static class ObjectTable
    {
        static long _next = 0x10000;
        static readonly ConcurrentDictionary<IntPtr, NSObject> _objects = new();
        static readonly ConcurrentDictionary<IntPtr, ConcurrentDictionary<string, object>> _values = new();

        /// <summary>
        /// Handles come from a counter stepped by 16, not from object addresses as the Objective-C
        /// runtime gives them.
        /// </summary>
        internal static IntPtr NewHandle() => (IntPtr)Interlocked.Add(ref _next, 16);

        internal static void Add(IntPtr handle, NSObject obj) => _objects[handle] = obj;

        internal static void Remove(IntPtr handle)
        {
            _objects.TryRemove(handle, out _);
            _values.TryRemove(handle, out _);
        }

        internal static NSObject Get(IntPtr handle) =>
            handle != IntPtr.Zero && _objects.TryGetValue(handle, out var obj) ? obj : null;

        internal static ConcurrentDictionary<string, object> Values(IntPtr handle) =>
            _values.GetOrAdd(handle, _ => new ConcurrentDictionary<string, object>());
    }
}
