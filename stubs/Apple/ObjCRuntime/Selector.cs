// Stand-in for Apple's ObjCRuntime binding (.NET for macOS): selectors and classes, interned by name.
using System.Collections.Concurrent;
using System.Reflection;
using Foundation;

namespace ObjCRuntime
{
    public class Selector : INativeObject
    {
        static readonly ConcurrentDictionary<string, IntPtr> _handles = new();
        static readonly ConcurrentDictionary<IntPtr, string> _names = new();

        public Selector(string name)
        {
            Name = name;
            Handle = GetHandle(name);
        }

        public string Name { get; }

        public NativeHandle Handle { get; }

        public static NativeHandle GetHandle(string name) => _handles.GetOrAdd(name, n =>
        {
            var handle = ObjectTable.NewHandle();
            _names[handle] = n;
            return handle;
        });

        public static Selector FromHandle(NativeHandle sel) => _names.TryGetValue(sel, out var name) ? new Selector(name) : null;
    }

    public class Class
    {
        static readonly ConcurrentDictionary<string, IntPtr> _handles = new();

        /// <summary>
        /// Any name gets a handle here, even one that no class carries; the runtime gives a zero
        /// handle for an unknown class name.
        /// </summary>
        public static NativeHandle GetHandle(string name) => _handles.GetOrAdd(name, _ => ObjectTable.NewHandle());

        internal static string GetName(Type type) => type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? type.Name;
    }
}
