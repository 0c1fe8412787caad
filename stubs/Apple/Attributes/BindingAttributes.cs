// Stand-in for the binding attributes of Apple's .NET for macOS (registrar, runtime and binding generator).
using ObjCRuntime;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute() { }

        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, bool isWrapper)
        {
            Name = name;
            IsWrapper = isWrapper;
        }

        public string Name { get; set; }

        public bool IsWrapper { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class ExportAttribute : Attribute
    {
        /// <summary>
        /// ArgumentSemantic stays Assign here; in the binding this constructor sets None.
        /// </summary>
        public ExportAttribute(string selector)
        {
            Selector = selector;
        }

        public ExportAttribute(string selector, ArgumentSemantic semantic)
        {
            Selector = selector;
            ArgumentSemantic = semantic;
        }

        public string Selector { get; set; }

        public ArgumentSemantic ArgumentSemantic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : ExportAttribute
    {
        public ActionAttribute(string selector) : base(selector) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FieldAttribute : Attribute
    {
        public FieldAttribute(string symbolName, string libraryName)
        {
            SymbolName = symbolName;
            LibraryName = libraryName;
        }

        public string SymbolName { get; }

        public string LibraryName { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ProtocolAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ModelAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool Conditional;
    }
}

namespace ObjCRuntime
{
    /// <summary>
    /// The binding's enum also has None and Weak; neither exists in this stub.
    /// </summary>
    public enum ArgumentSemantic
    {
        Assign = 0,
        Copy = 1,
        Retain = 2,
        Strong = Retain,
        UnsafeUnretained = Assign,
    }

    [Flags]
    public enum BindingImplOptions
    {
        GeneratedCode = 1,
        Optimizable = 2,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class BindingImplAttribute : Attribute
    {
        public BindingImplAttribute(BindingImplOptions options)
        {
            Options = options;
        }

        public BindingImplOptions Options { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class BlockProxyAttribute : Attribute
    {
        public BlockProxyAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.ReturnValue)]
    public sealed class DelegateProxyAttribute : Attribute
    {
        public DelegateProxyAttribute(Type delegateType)
        {
            DelegateType = delegateType;
        }

        public Type DelegateType { get; }
    }

    [AttributeUsage(AttributeTargets.ReturnValue)]
    public sealed class ReleaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Method)]
    public sealed class UserDelegateTypeAttribute : Attribute
    {
        public UserDelegateTypeAttribute(Type type)
        {
            UserDelegateType = type;
        }

        public Type UserDelegateType { get; }
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DesignatedInitializerAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class NativeAttribute : Attribute { }
}

// The binding generator's own attributes, used by API definitions (interfaces carrying [BaseType]).
[AttributeUsage(AttributeTargets.Interface)]
public sealed class BaseTypeAttribute : Attribute
{
    public BaseTypeAttribute(Type t)
    {
        BaseType = t;
    }

    public Type BaseType { get; }

    public string Name { get; set; }
}

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
public sealed class StaticAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
public sealed class AbstractAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Interface)]
public sealed class DisableDefaultCtorAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method)]
public sealed class NullAllowedAttribute : Attribute { }
