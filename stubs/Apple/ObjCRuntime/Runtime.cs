// Stand-in for Apple's ObjCRuntime binding (.NET for macOS): object lookup by handle, message dispatch by selector, Dlfcn.
using System.Collections.Concurrent;
using System.Reflection;
using Foundation;

namespace ObjCRuntime
{
    public static class Runtime
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> _methods = new();
        static readonly ConcurrentDictionary<(Type, string), PropertyInfo> _properties = new();

        public static NSObject GetNSObject(NativeHandle ptr) => ObjectTable.Get(ptr);

        public static T GetNSObject<T>(NativeHandle ptr) where T : NSObject => ObjectTable.Get(ptr) as T;

        // Calls the method that [Export]s (or [Action]s) the selector on the target, as objc_msgSend would.
        internal static bool TryInvoke(object target, string selector, out object result, params object[] args)
        {
            result = null;
            var method = target == null ? null : _methods.GetOrAdd((target.GetType(), selector), key =>
                Hierarchy(key.Item1).SelectMany(t => t.GetMethods(Members))
                    .FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == key.Item2));
            if (method == null)
            {
                return false;
            }
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        // The property that key-value coding reaches by this key: its [Export] selector, or its name.
        internal static PropertyInfo FindProperty(Type type, string key) => _properties.GetOrAdd((type, key), k =>
        {
            var properties = Hierarchy(k.Item1).SelectMany(t => t.GetProperties(Members)).ToList();
            return properties.FirstOrDefault(p => p.GetCustomAttribute<ExportAttribute>()?.Selector == k.Item2)
                ?? properties.FirstOrDefault(p => p.GetIndexParameters().Length == 0 && string.Equals(p.Name, k.Item2, StringComparison.OrdinalIgnoreCase));
        });

        static IEnumerable<Type> Hierarchy(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                yield return type;
            }
        }
    }

    public static class Dlfcn
    {
        public static IntPtr dlopen(string path, int mode) => ObjectTable.NewHandle();

        public static int dlclose(IntPtr handle) => 0;

        // The libraries' string constants hold their own symbol names.
        public static NSString GetStringConstant(IntPtr handle, string symbol) => new NSString(symbol);
    }
}
