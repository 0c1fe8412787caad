/*
 * Turns an Objective-C block that takes one NSError into a managed Action<NSError>. Create returns
 * null for a null block and reuses a managed delegate already behind the block. Otherwise it wraps
 * the block in NIDActionArity1V0, whose Invoke passes the error's native handle to the block's
 * function through the invoker it caches at construction.
 */
using System;
using System.Runtime.InteropServices;

using Foundation;
using ObjCRuntime;

namespace ObjCRuntime {
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	internal static partial class Trampolines {
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof (global::System.Action<NSError>))]
		internal delegate void DActionArity1V0 (IntPtr block, /* NSError* */ IntPtr obj);

		internal sealed class NIDActionArity1V0 : TrampolineBlockBase {
			DActionArity1V0 invoker;

			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDActionArity1V0 (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DActionArity1V0> ();
			}

			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static global::System.Action<NSError> Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (global::System.Action<NSError>) GetExistingManagedDelegate (block);
				return del ?? new NIDActionArity1V0 ((BlockLiteral *) block).Invoke;
			}

			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError obj)
			{
				// GetHandle yields a zero handle for a null error, so the block then receives nil.
				var a0 = obj.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
	}
}
