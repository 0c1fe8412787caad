// Stand-in for AppKit's nib loading and the registrar of .NET for macOS: no nib files exist, so a nib is its registered root class plus one new object per outlet.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    internal static class Nib
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const string NamePrefix = "class:";

        // What the app's nibs declare beyond their classes and outlets (Nibs.json beside the program): the table-cell
        // prototypes (identifier -> custom class), the button connections that the names don't tell (outlet -> action)
        // and the check boxes and radio buttons (outlet -> "check" or "radio").
        static readonly NibConnections Declared = NibConnections.Load(Path.Combine(AppContext.BaseDirectory, "Nibs.json"));
        static Dictionary<string, string> CellPrototypes => Declared.CellPrototypes;
        static Dictionary<string, string> ButtonActions => Declared.ButtonActions;

        sealed class NibConnections
        {
            public Dictionary<string, string> CellPrototypes { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> ButtonActions { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> ButtonTypes { get; set; } = new Dictionary<string, string>();

            public static NibConnections Load(string path) => File.Exists(path)
                ? System.Text.Json.JsonSerializer.Deserialize<NibConnections>(File.ReadAllText(path), new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true })
                : new NibConnections();
        }

        static readonly Dictionary<string, List<Type>> _registered = new Dictionary<string, List<Type>>();
        static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        static readonly ConditionalWeakTable<NSObject, List<(string Name, NSObject Item)>> _outlets = new ConditionalWeakTable<NSObject, List<(string, NSObject)>>();
        static readonly ConditionalWeakTable<NSObject, List<string>> _actions = new ConditionalWeakTable<NSObject, List<string>>();

        internal static IEnumerable<(string Name, NSObject Item)> OutletsOf(NSObject owner) =>
            _outlets.TryGetValue(owner, out var outlets) ? outlets : Enumerable.Empty<(string, NSObject)>();

        // The owner's [Action]s that no outlet's name matches: the console reaches them by name.
        internal static IEnumerable<string> ActionsOf(NSObject owner) =>
            _actions.TryGetValue(owner, out var actions) ? actions : Enumerable.Empty<string>();

        // The class registered under the name that derives from baseType, else the class of that name (a nib may name a class by either).
        internal static Type Lookup(string name, Type baseType)
        {
            lock (_registered)
            {
                var apple = typeof(NSObject).Assembly;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!_scanned.Add(assembly) || (assembly != apple && assembly.GetReferencedAssemblies().All(a => a.Name != apple.GetName().Name)))
                    {
                        continue;
                    }
                    foreach (var type in Types(assembly))
                    {
                        foreach (var key in new[] { type.GetCustomAttribute<RegisterAttribute>(false)?.Name, NamePrefix + type.Name })
                        {
                            if (key != null)
                            {
                                (_registered.TryGetValue(key, out var list) ? list : _registered[key] = new List<Type>()).Add(type);
                            }
                        }
                    }
                }
                return new[] { name, NamePrefix + name }.Select(key => key != null && _registered.TryGetValue(key, out var types)
                    ? types.FirstOrDefault(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                    : null).FirstOrDefault(t => t != null);
            }
        }

        // Loads nib "name" for its owner: the root, the owner's outlets, the matching actions, then awakeFromNib everywhere.
        internal static void Load(NSObject owner, string name, Type rootType, Action<NSObject> assignRoot)
        {
            var root = Create(Lookup(name, rootType) ?? rootType);
            assignRoot(root);
            var made = new List<NSObject> { root };
            var outlets = new List<(string Name, NSObject Item)>();
            Connect(owner, root as NSView, outlets, made);
            Connect(root, root as NSView, outlets, made);
            _outlets.AddOrUpdate(owner, outlets);
            WireActions(owner, outlets);
            foreach (var item in made)
            {
                item.AwakeFromNib();
            }
            owner.AwakeFromNib();
        }

        // A table cell made from its prototype, with its own outlets.
        internal static NSView MakeCell(string identifier)
        {
            if (identifier == null || !CellPrototypes.TryGetValue(identifier, out var name) || Lookup(name, typeof(NSView)) is not { } type)
            {
                return null;
            }
            var cell = (NSView)Create(type);
            var made = new List<NSObject>();
            var outlets = new List<(string Name, NSObject Item)>();
            Connect(cell, cell, outlets, made);
            _outlets.AddOrUpdate(cell, outlets);
            foreach (var item in made.Append(cell))
            {
                item.AwakeFromNib();
            }
            return cell;
        }

        // Fills each empty [Outlet] of obj with a new instance of its type named after it (one per name in a nib); views go into container.
        static void Connect(NSObject obj, NSView container, List<(string Name, NSObject Item)> outlets, List<NSObject> made)
        {
            for (var type = obj.GetType(); type != typeof(NSObject) && type != null; type = type.BaseType)
            {
                foreach (var property in type.GetProperties(Members))
                {
                    if (!property.IsDefined(typeof(OutletAttribute), false) || property.SetMethod == null || property.GetValue(obj) != null)
                    {
                        continue;
                    }
                    var item = outlets.FirstOrDefault(o => o.Name == property.Name).Item;
                    if (!property.PropertyType.IsInstanceOfType(item))
                    {
                        item = Create(property.PropertyType);
                        outlets.Add((property.Name, item));
                        made.Add(item);
                        if (item is NSView view)
                        {
                            view.Identifier = property.Name;
                            if (view is NSButton button)
                            {
                                button.ButtonType = Declared.ButtonTypes.GetValueOrDefault(property.Name);
                            }
                            container?.AddSubview(view);
                            Connect(view, view, outlets, made);
                        }
                    }
                    property.SetValue(obj, item);
                }
            }
        }

        static void WireActions(NSObject owner, List<(string Name, NSObject Item)> outlets)
        {
            var actions = new List<string>();
            for (var type = owner.GetType(); type != typeof(NSObject) && type != null; type = type.BaseType)
            {
                actions.AddRange(type.GetMethods(Members).Where(IsAction).Select(m => m.GetCustomAttribute<ExportAttribute>(false).Selector));
            }
            var buttons = outlets.Where(o => o.Item is NSButton).Select(o => (Key: Simplify(ButtonActions.GetValueOrDefault(o.Name, o.Name)), Button: (NSButton)o.Item)).ToList();
            foreach (var exact in new[] { true, false })
            {
                foreach (var selector in actions.ToList())
                {
                    var key = Simplify(selector);
                    // Every button of that name sends it (radio buttons of one group share an action), else the first that contains it.
                    foreach (var (_, button) in buttons.Where(b => b.Button.Action == null && (exact ? b.Key == key : Math.Min(b.Key.Length, key.Length) > 3 && (b.Key.Contains(key) || key.Contains(b.Key)))).Take(exact ? buttons.Count : 1).ToList())
                    {
                        button.Target = owner;
                        button.Action = new Selector(selector);
                        actions.Remove(selector);
                    }
                }
            }
            _actions.AddOrUpdate(owner, actions);
        }

        // An [Action], or an exported method that takes the sending button and returns nothing (a nib may connect either).
        static bool IsAction(MethodInfo method) => method.GetCustomAttribute<ExportAttribute>(false) is { } export
            && (export is ActionAttribute || method.ReturnType == typeof(void) && method.GetParameters() is [var sender] && sender.ParameterType.IsAssignableFrom(typeof(NSButton)));

        // "OnSaveClicked:" and "SaveButton" both become "save"; a button whose name matches an action (else contains it) sends it.
        static string Simplify(string name)
        {
            name = name.TrimEnd(':');
            if (name.StartsWith("On", StringComparison.Ordinal) && name.Length > 2 && char.IsUpper(name[2]))
            {
                name = name.Substring(2);
            }
            foreach (var suffix in new[] { "Action", "Clicked", "Click", "Pressed", "Button", "CheckBox" })
            {
                if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                }
            }
            return name.ToLowerInvariant();
        }

        // As the nib loader does: the (NativeHandle) constructor, else the parameterless one.
        internal static NSObject Create(Type type)
        {
            try
            {
                var withHandle = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(NativeHandle) });
                return (NSObject)(withHandle != null ? withHandle.Invoke(new object[] { NativeHandle.Zero }) : Activator.CreateInstance(type, true));
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
