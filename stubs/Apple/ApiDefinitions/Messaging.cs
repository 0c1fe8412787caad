// Stand-in for the objc_msgSend functions the binding generator emits (.NET for macOS): messages served by the managed object table.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace ApiDefinitions
{
    public static unsafe class Messaging
    {
        static readonly ConcurrentDictionary<(string Class, string Selector), Func<NSObject, object[], object>> _methods = new();

        // The assembly of the generated code asking: its own classes message directly, subclasses elsewhere through super.
        public static Assembly this_assembly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Assembly.GetCallingAssembly();
        }

        // As class_addMethod: the stand-in of a native library gives its classes their methods. Without one, a
        // selector is a property: `init` returns the object, `setFoo:` stores a copy of the value, `foo` returns it.
        public static void AddMethod(string className, string selector, Func<NSObject, object[], object> method) =>
            _methods[(className, selector)] = method;

        static object Send(IntPtr receiver, IntPtr selector, params object[] args)
        {
            var self = ObjectTable.Get(receiver) ?? throw new InvalidOperationException($"Message sent to the unknown object 0x{receiver:x}.");
            var name = Selector.FromHandle(selector)?.Name ?? throw new InvalidOperationException($"Unknown selector 0x{selector:x}.");
            for (var type = self.GetType(); type != typeof(NSObject); type = type.BaseType)
            {
                if (_methods.TryGetValue((Class.GetName(type), name), out var method))
                {
                    return method(self, args);
                }
            }
            var values = ObjectTable.Values(receiver);
            if (name == "init" && args.Length == 0)
            {
                return self;
            }
            if (name.StartsWith("set") && name.EndsWith(':') && args.Length == 1)
            {
                var key = char.ToLowerInvariant(name[3]) + name[4..^1];
                values[key] = Retain(args[0]);
                return null;
            }
            if (!name.Contains(':') && args.Length == 0)
            {
                return values.TryGetValue(name, out var value) ? value : null;
            }
            // An unknown selector throws InvalidOperationException here, whereas the Objective-C
            // runtime raises an NSInvalidArgumentException.
            throw new InvalidOperationException($"-[{Class.GetName(self.GetType())} {name}]: unrecognized selector sent to instance 0x{receiver:x}.");
        }

        // Setters copy strings and blocks (the caller frees its own right after the call) and retain objects.
        static object Retain(object value)
        {
            if (value is not NativeHandle handle)
            {
                return NSObject.FromObject(value);
            }
            if (handle == NativeHandle.Zero)
            {
                return null;
            }
            return ObjectTable.Get(handle) switch
            {
                NSString s => new NSString(s),
                NSObject o => o,
                null => new Block((BlockLiteral*)(IntPtr)handle),
            };
        }

        static NativeHandle Handle(object value) => value switch
        {
            NSObject o => o.Handle,
            Block b => b.Pointer,
            NativeHandle h => h,
            IntPtr p => p,
            _ => NativeHandle.Zero,
        };

        static T Number<T>(object value) where T : struct =>
            value is NSNumber n ? (T)Convert.ChangeType(n.Value, typeof(T)) : value is T t ? t : default;

        sealed class Block
        {
            internal readonly BlockLiteral* Pointer;

            internal Block(BlockLiteral* block)
            {
                Pointer = (BlockLiteral*)NativeMemory.Alloc((nuint)sizeof(BlockLiteral));
                *Pointer = block->Copy();
            }

            ~Block()
            {
                Pointer->Dispose();
                NativeMemory.Free(Pointer);
            }
        }

        public static IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector) => Handle(Send(receiver, selector));
        /// <summary>
        /// The real objc_msgSendSuper takes a pointer to an objc_super structure and starts the
        /// method lookup at the superclass. This stub treats the first argument as the object
        /// itself and searches from its own class, exactly as the plain send does, and every other
        /// Super variant below does the same.
        /// </summary>
        public static IntPtr IntPtr_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Handle(Send(receiver, selector));
        public static IntPtr IntPtr_objc_msgSend_NativeHandle_UInt32(IntPtr receiver, IntPtr selector, NativeHandle arg1, uint arg2) => Handle(Send(receiver, selector, arg1, arg2));
        public static IntPtr IntPtr_objc_msgSendSuper_NativeHandle_UInt32(IntPtr receiver, IntPtr selector, NativeHandle arg1, uint arg2) => Handle(Send(receiver, selector, arg1, arg2));
        public static IntPtr IntPtr_objc_msgSend_NativeHandle_bool_UInt32_UInt32_UInt32_UInt32_UInt32(IntPtr receiver, IntPtr selector, NativeHandle arg1, byte arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7) => Handle(Send(receiver, selector, arg1, arg2 != 0, arg3, arg4, arg5, arg6, arg7));
        public static IntPtr IntPtr_objc_msgSendSuper_NativeHandle_bool_UInt32_UInt32_UInt32_UInt32_UInt32(IntPtr receiver, IntPtr selector, NativeHandle arg1, byte arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7) => Handle(Send(receiver, selector, arg1, arg2 != 0, arg3, arg4, arg5, arg6, arg7));
        public static NativeHandle NativeHandle_objc_msgSend(IntPtr receiver, IntPtr selector) => Handle(Send(receiver, selector));
        public static NativeHandle NativeHandle_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Handle(Send(receiver, selector));
        public static ushort UInt16_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<ushort>(Send(receiver, selector));
        public static ushort UInt16_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<ushort>(Send(receiver, selector));
        public static uint UInt32_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<uint>(Send(receiver, selector));
        public static uint UInt32_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<uint>(Send(receiver, selector));
        public static ulong UInt64_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<ulong>(Send(receiver, selector));
        public static ulong UInt64_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<ulong>(Send(receiver, selector));
        public static long Int64_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<long>(Send(receiver, selector));
        public static long Int64_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<long>(Send(receiver, selector));
        public static double Double_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<double>(Send(receiver, selector));
        public static double Double_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<double>(Send(receiver, selector));
        public static byte bool_objc_msgSend(IntPtr receiver, IntPtr selector) => Number<bool>(Send(receiver, selector)) ? (byte)1 : (byte)0;
        public static byte bool_objc_msgSendSuper(IntPtr receiver, IntPtr selector) => Number<bool>(Send(receiver, selector)) ? (byte)1 : (byte)0;
        public static byte bool_objc_msgSend_NativeHandle_ref_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle* arg2) => Number<bool>(Send(receiver, selector, arg1, (IntPtr)arg2)) ? (byte)1 : (byte)0;
        public static byte bool_objc_msgSendSuper_NativeHandle_ref_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle* arg2) => Number<bool>(Send(receiver, selector, arg1, (IntPtr)arg2)) ? (byte)1 : (byte)0;
        public static void void_objc_msgSend_Double(IntPtr receiver, IntPtr selector, double arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSendSuper_Double(IntPtr receiver, IntPtr selector, double arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSend_UInt16(IntPtr receiver, IntPtr selector, ushort arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSendSuper_UInt16(IntPtr receiver, IntPtr selector, ushort arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSend_UInt32(IntPtr receiver, IntPtr selector, uint arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSendSuper_UInt32(IntPtr receiver, IntPtr selector, uint arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSend_bool(IntPtr receiver, IntPtr selector, byte arg1) => Send(receiver, selector, arg1 != 0);
        public static void void_objc_msgSendSuper_bool(IntPtr receiver, IntPtr selector, byte arg1) => Send(receiver, selector, arg1 != 0);
        public static void void_objc_msgSend_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSendSuper_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1) => Send(receiver, selector, arg1);
        public static void void_objc_msgSend_NativeHandle_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle arg2) => Send(receiver, selector, arg1, arg2);
        public static void void_objc_msgSendSuper_NativeHandle_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle arg2) => Send(receiver, selector, arg1, arg2);
        public static void void_objc_msgSend_NativeHandle_NativeHandle_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle arg2, NativeHandle arg3) => Send(receiver, selector, arg1, arg2, arg3);
        public static void void_objc_msgSendSuper_NativeHandle_NativeHandle_NativeHandle(IntPtr receiver, IntPtr selector, NativeHandle arg1, NativeHandle arg2, NativeHandle arg3) => Send(receiver, selector, arg1, arg2, arg3);
    }
}
