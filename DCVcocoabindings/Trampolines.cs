using System;
using System.Runtime.InteropServices;

using CoreFoundation;
using Foundation;
using ObjCRuntime;

using DCVcocoabindings;
namespace ObjCRuntime {
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	internal static partial class Trampolines {
		/// <summary>
		/// Native shape of the block: the block pointer first, then each argument as a raw handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaAuthCompletionHandler))]
		internal delegate void DDcvCocoaAuthCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0, /* NSArray* */ IntPtr arg1);

		internal static partial class SDDcvCocoaAuthCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaAuthCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1)
			{
				// Null when the block has no managed target; the call is then silently dropped.
				DcvCocoaAuthCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaAuthCompletionHandler> (block);
				// A nil arg0 becomes a null NSError.
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0), CFArray.ArrayFromHandle<Foundation.NSObject> (arg1)
					);
			}
			
			/// <summary>
			/// A null callback gives an empty BlockLiteral rather than a block that wraps null.
			/// </summary>
			internal static BlockLiteral CreateNullableBlock (DcvCocoaAuthCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Wraps a native block so that .NET code can call it as a DcvCocoaAuthCompletionHandler.
		/// </summary>
		internal sealed class NIDDcvCocoaAuthCompletionHandler : TrampolineBlockBase {
			DDcvCocoaAuthCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaAuthCompletionHandler (BlockLiteral *block) : base (block)
			{
				// Built from the block's invoke pointer, and called with the block pointer as its
				// first argument.
				this.invoker = block->GetDelegateForBlock<DDcvCocoaAuthCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaAuthCompletionHandler Create (IntPtr block)
			{
				// A nil block maps to a null delegate.
				if (block == IntPtr.Zero)
					return null;
				// A block created from a managed delegate gives that same delegate back, so a
				// round trip keeps identity and adds no second wrapper.
				var del = (DcvCocoaAuthCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaAuthCompletionHandler (new NIDDcvCocoaAuthCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0, Foundation.NSObject[] arg1)
			{
				// GetHandle on a null object gives a zero handle, so a null error reaches native
				// code as nil.
				var a0 = arg0.GetHandle ();
				// This NSArray lives only for the call. Native code that keeps it must retain it
				// before it is disposed below.
				var a1 = arg1 == null ? null : Foundation.NSArray.FromNSObjects (arg1);
				this.invoker (this.BlockPointer, a0, a1.GetHandle ());
				if (a1 != null) a1.Dispose ();
			}
		}
		
		/// <summary>
		/// A single NSError handle. The same shape is repeated for each file operation's completion
		/// handler below.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaCompletionHandler))]
		internal delegate void DDcvCocoaCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// The target is null when the block holds no delegate, and then nothing is called.
				DcvCocoaCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			/// <summary>
			/// Null in gives an empty block out, not a block that wraps null.
			/// </summary>
			internal static BlockLiteral CreateNullableBlock (DcvCocoaCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Exposes a native completion block as a DcvCocoaCompletionHandler.
		/// </summary>
		internal sealed class NIDDcvCocoaCompletionHandler : TrampolineBlockBase {
			DDcvCocoaCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaCompletionHandler Create (IntPtr block)
			{
				// A nil block pointer yields null; otherwise an existing managed delegate is
				// reused before a new wrapper is made.
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaCompletionHandler (new NIDDcvCocoaCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				// A null error becomes a nil handle.
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// The error handle is the only argument after the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaCreateFolderCompletionHandler))]
		internal delegate void DDcvCocoaCreateFolderCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaCreateFolderCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaCreateFolderCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaCreateFolderCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaCreateFolderCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaCreateFolderCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native create-folder block seen as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaCreateFolderCompletionHandler : TrampolineBlockBase {
			DDcvCocoaCreateFolderCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaCreateFolderCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaCreateFolderCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaCreateFolderCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaCreateFolderCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaCreateFolderCompletionHandler (new NIDDcvCocoaCreateFolderCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			/// <summary>
			/// A null error is sent as a nil handle.
			/// </summary>
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// The message arrives as an NSData handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaCustomChannelMessageHandler))]
		internal delegate void DDcvCocoaCustomChannelMessageHandler (IntPtr block, /* NSData* */ IntPtr arg0);
		internal static partial class SDDcvCocoaCustomChannelMessageHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaCustomChannelMessageHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// The NSData wrapper is looked up or created from the handle; a nil handle gives
				// null.
				DcvCocoaCustomChannelMessageHandler block_handler = BlockLiteral.GetTarget<DcvCocoaCustomChannelMessageHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSData> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaCustomChannelMessageHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Lets .NET code call a native message block.
		/// </summary>
		internal sealed class NIDDcvCocoaCustomChannelMessageHandler : TrampolineBlockBase {
			DDcvCocoaCustomChannelMessageHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaCustomChannelMessageHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaCustomChannelMessageHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaCustomChannelMessageHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaCustomChannelMessageHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaCustomChannelMessageHandler (new NIDDcvCocoaCustomChannelMessageHandler ((BlockLiteral *) block).Invoke);
			}
			
			/// <summary>
			/// A null message becomes a nil handle.
			/// </summary>
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSData arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// The status is passed by value, so its native size must match the uint underlying type.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaCustomChannelStatusHandler))]
		internal delegate void DDcvCocoaCustomChannelStatusHandler (IntPtr block, /* DcvCocoaCustomChannelStatus */ DcvCocoaCustomChannelStatus arg0);
		internal static partial class SDDcvCocoaCustomChannelStatusHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaCustomChannelStatusHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, DcvCocoaCustomChannelStatus arg0)
			{
				// The status passes straight through. Because the enum has no members, any value
				// is kept.
				DcvCocoaCustomChannelStatusHandler block_handler = BlockLiteral.GetTarget<DcvCocoaCustomChannelStatusHandler> (block);
				if (block_handler != null)
					block_handler (
					// pass the rest of the args directly
					arg0
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaCustomChannelStatusHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Lets .NET code call a native status block.
		/// </summary>
		internal sealed class NIDDcvCocoaCustomChannelStatusHandler : TrampolineBlockBase {
			DDcvCocoaCustomChannelStatusHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaCustomChannelStatusHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaCustomChannelStatusHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaCustomChannelStatusHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaCustomChannelStatusHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaCustomChannelStatusHandler (new NIDDcvCocoaCustomChannelStatusHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (DcvCocoaCustomChannelStatus arg0)
			{
				// The enum value is forwarded unchanged.
				this.invoker (this.BlockPointer, arg0);
			}
		}
		
		/// <summary>
		/// The error handle follows the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaDeleteFileCompletionHandler))]
		internal delegate void DDcvCocoaDeleteFileCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaDeleteFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaDeleteFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaDeleteFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaDeleteFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaDeleteFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native delete-file block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaDeleteFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaDeleteFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaDeleteFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaDeleteFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaDeleteFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaDeleteFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaDeleteFileCompletionHandler (new NIDDcvCocoaDeleteFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			/// <summary>
			/// A null error becomes a nil handle.
			/// </summary>
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// The error handle follows the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaDiscardFileCompletionHandler))]
		internal delegate void DDcvCocoaDiscardFileCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaDiscardFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaDiscardFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaDiscardFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaDiscardFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaDiscardFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native discard-file block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaDiscardFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaDiscardFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaDiscardFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaDiscardFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaDiscardFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaDiscardFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaDiscardFileCompletionHandler (new NIDDcvCocoaDiscardFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// The reason is passed by value, so it has to match the uint size of
		/// DcvCocoaDisconnectionReason.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaDisconnectionHandler))]
		internal delegate void DDcvCocoaDisconnectionHandler (IntPtr block, /* DcvCocoaDisconnectionReason */ DcvCocoaDisconnectionReason arg0);
		internal static partial class SDDcvCocoaDisconnectionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaDisconnectionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, DcvCocoaDisconnectionReason arg0)
			{
				// Reasons outside the declared members are still forwarded, since the cast is
				// unchecked.
				DcvCocoaDisconnectionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaDisconnectionHandler> (block);
				if (block_handler != null)
					block_handler (
					// pass the rest of the args directly
					arg0
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaDisconnectionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native disconnection block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaDisconnectionHandler : TrampolineBlockBase {
			DDcvCocoaDisconnectionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaDisconnectionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaDisconnectionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaDisconnectionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaDisconnectionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaDisconnectionHandler (new NIDDcvCocoaDisconnectionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (DcvCocoaDisconnectionReason arg0)
			{
				this.invoker (this.BlockPointer, arg0);
			}
		}
		
		/// <summary>
		/// The error handle follows the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaDownloadFileCompletionHandler))]
		internal delegate void DDcvCocoaDownloadFileCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaDownloadFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaDownloadFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaDownloadFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaDownloadFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaDownloadFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native download-completion block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaDownloadFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaDownloadFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaDownloadFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaDownloadFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaDownloadFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaDownloadFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaDownloadFileCompletionHandler (new NIDDcvCocoaDownloadFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		/// <summary>
		/// Two ulong counts, passed by value.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaDownloadFileProgressHandler))]
		internal delegate void DDcvCocoaDownloadFileProgressHandler (IntPtr block, ulong arg0, ulong arg1);
		internal static partial class SDDcvCocoaDownloadFileProgressHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaDownloadFileProgressHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, ulong arg0, ulong arg1)
			{
				// The counts are passed on without conversion or range checks.
				DcvCocoaDownloadFileProgressHandler block_handler = BlockLiteral.GetTarget<DcvCocoaDownloadFileProgressHandler> (block);
				if (block_handler != null)
					block_handler (
					// pass the rest of the args directly
					arg0, arg1
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaDownloadFileProgressHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native download-progress block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaDownloadFileProgressHandler : TrampolineBlockBase {
			DDcvCocoaDownloadFileProgressHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaDownloadFileProgressHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaDownloadFileProgressHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaDownloadFileProgressHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaDownloadFileProgressHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaDownloadFileProgressHandler (new NIDDcvCocoaDownloadFileProgressHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (ulong arg0, ulong arg1)
			{
				this.invoker (this.BlockPointer, arg0, arg1);
			}
		}
		
		/// <summary>
		/// The resource id arrives as an NSString handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaFilePrintedHandler))]
		internal delegate void DDcvCocoaFilePrintedHandler (IntPtr block, /* NSString* */ IntPtr arg0);
		internal static partial class SDDcvCocoaFilePrintedHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaFilePrintedHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// The string is copied into a managed string before the handler runs.
				DcvCocoaFilePrintedHandler block_handler = BlockLiteral.GetTarget<DcvCocoaFilePrintedHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFString.FromHandle (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaFilePrintedHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native printed-file block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaFilePrintedHandler : TrampolineBlockBase {
			DDcvCocoaFilePrintedHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaFilePrintedHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaFilePrintedHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaFilePrintedHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaFilePrintedHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaFilePrintedHandler (new NIDDcvCocoaFilePrintedHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (string arg0)
			{
				// A null id is refused before any native string is created, so nil is never sent.
				if (arg0 == null)
					throw new ArgumentNullException ("arg0");
				// The native string is created here and freed by ReleaseNative after the call.
				// Native code that keeps it must retain it.
				var a0 = CFString.CreateNative (arg0);
				this.invoker (this.BlockPointer, a0);
				CFString.ReleaseNative (a0);
			}
		}
		
		/// <summary>
		/// The disconnect time arrives as an NSDate handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaIdleWarningNotificationHandler))]
		internal delegate void DDcvCocoaIdleWarningNotificationHandler (IntPtr block, /* NSDate* */ IntPtr arg0);
		internal static partial class SDDcvCocoaIdleWarningNotificationHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaIdleWarningNotificationHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil date arrives as null.
				DcvCocoaIdleWarningNotificationHandler block_handler = BlockLiteral.GetTarget<DcvCocoaIdleWarningNotificationHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSDate> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaIdleWarningNotificationHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native idle-warning block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaIdleWarningNotificationHandler : TrampolineBlockBase {
			DDcvCocoaIdleWarningNotificationHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaIdleWarningNotificationHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaIdleWarningNotificationHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaIdleWarningNotificationHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaIdleWarningNotificationHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaIdleWarningNotificationHandler (new NIDDcvCocoaIdleWarningNotificationHandler ((BlockLiteral *) block).Invoke);
			}
			
			/// <summary>
			/// A null date becomes a nil handle.
			/// </summary>
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSDate arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		
		/// <summary>
		/// Only the block pointer: the shortcut handler takes no arguments.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaKeyboardShortcutEventHandler))]
		internal delegate void DDcvCocoaKeyboardShortcutEventHandler (IntPtr block);
		internal static partial class SDDcvCocoaKeyboardShortcutEventHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaKeyboardShortcutEventHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block)
			{
				// No arguments are converted; the target is just called.
				DcvCocoaKeyboardShortcutEventHandler block_handler = BlockLiteral.GetTarget<DcvCocoaKeyboardShortcutEventHandler> (block);
				if (block_handler != null)
					block_handler (
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaKeyboardShortcutEventHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native shortcut block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaKeyboardShortcutEventHandler : TrampolineBlockBase {
			DDcvCocoaKeyboardShortcutEventHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaKeyboardShortcutEventHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaKeyboardShortcutEventHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaKeyboardShortcutEventHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaKeyboardShortcutEventHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaKeyboardShortcutEventHandler (new NIDDcvCocoaKeyboardShortcutEventHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke ()
			{
				this.invoker (this.BlockPointer);
			}
		}
		
		/// <summary>
		/// Used by DcvCocoaDisplay.RegisterLayoutReceivedHandler; the layout arrives as an object
		/// handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaLayoutReceivedHandler))]
		internal delegate void DDcvCocoaLayoutReceivedHandler (IntPtr block, /* DcvCocoaDisplayLayout* */ IntPtr arg0);
		internal static partial class SDDcvCocoaLayoutReceivedHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaLayoutReceivedHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil layout arrives as null.
				DcvCocoaLayoutReceivedHandler block_handler = BlockLiteral.GetTarget<DcvCocoaLayoutReceivedHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<DcvCocoaDisplayLayout> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaLayoutReceivedHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Named in the BlockProxy attribute of RegisterLayoutReceivedHandler, so renaming it
		/// breaks that reference.
		/// </summary>
		internal sealed class NIDDcvCocoaLayoutReceivedHandler : TrampolineBlockBase {
			DDcvCocoaLayoutReceivedHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaLayoutReceivedHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaLayoutReceivedHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaLayoutReceivedHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaLayoutReceivedHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaLayoutReceivedHandler (new NIDDcvCocoaLayoutReceivedHandler ((BlockLiteral *) block).Invoke);
			}
			
			/// <summary>
			/// A null layout becomes a nil handle.
			/// </summary>
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (DcvCocoaDisplayLayout arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		
		/// <summary>
		/// An error handle and an item array handle, in that order.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaListFolderCompletionHandler))]
		internal delegate void DDcvCocoaListFolderCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0, /* NSArray* */ IntPtr arg1);
		internal static partial class SDDcvCocoaListFolderCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaListFolderCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1)
			{
				// Both handles are converted before the handler runs: the error to NSError, the
				// array to DcvCocoaFilestorageItem[].
				DcvCocoaListFolderCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaListFolderCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0), CFArray.ArrayFromHandle<DcvCocoaFilestorageItem> (arg1)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaListFolderCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native list-folder block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaListFolderCompletionHandler : TrampolineBlockBase {
			DDcvCocoaListFolderCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaListFolderCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaListFolderCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaListFolderCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaListFolderCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaListFolderCompletionHandler (new NIDDcvCocoaListFolderCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0, DcvCocoaFilestorageItem[] arg1)
			{
				var a0 = arg0.GetHandle ();
				// The temporary NSArray is disposed after the call; native code that keeps it must
				// retain it.
				var a1 = arg1 == null ? null : Foundation.NSArray.FromNSObjects<DcvCocoaFilestorageItem> (arg1);
				this.invoker (this.BlockPointer, a0, a1.GetHandle ());
				if (a1 != null) a1.Dispose ();
			}
		}
		
		/// <summary>
		/// Domain, date, level and message, in the same order as DcvCocoaLoggingHandler.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaLoggingHandler))]
		internal delegate void DDcvCocoaLoggingHandler (IntPtr block, /* NSString* */ IntPtr arg0, /* NSDate* */ IntPtr arg1, /* DcvCocoaLogLevel */ DcvCocoaLogLevel arg2, /* NSString* */ IntPtr arg3);
		internal static partial class SDDcvCocoaLoggingHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaLoggingHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1, DcvCocoaLogLevel arg2, IntPtr arg3)
			{
				// Both strings are copied to managed strings and the level is passed unchanged.
				DcvCocoaLoggingHandler block_handler = BlockLiteral.GetTarget<DcvCocoaLoggingHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFString.FromHandle (arg0), Runtime.GetNSObject<Foundation.NSDate> (arg1), arg2, CFString.FromHandle (arg3)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaLoggingHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native logging block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaLoggingHandler : TrampolineBlockBase {
			DDcvCocoaLoggingHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaLoggingHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaLoggingHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaLoggingHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaLoggingHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaLoggingHandler (new NIDDcvCocoaLoggingHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (string arg0, Foundation.NSDate arg1, DcvCocoaLogLevel arg2, string arg3)
			{
				// Both strings are checked before either native string is created, so a null
				// leaves nothing allocated.
				if (arg0 == null)
					throw new ArgumentNullException ("arg0");
				var a1 = arg1.GetHandle ();
				if (arg3 == null)
					throw new ArgumentNullException ("arg3");
				var a0 = CFString.CreateNative (arg0);
				var a3 = CFString.CreateNative (arg3);
				this.invoker (this.BlockPointer, a0, a1, arg2, a3);
				// Both native strings are freed only after the call returns.
				CFString.ReleaseNative (a0);
				CFString.ReleaseNative (a3);
			}
		}
		
		/// <summary>
		/// The error handle follows the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaMoveFileCompletionHandler))]
		internal delegate void DDcvCocoaMoveFileCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaMoveFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaMoveFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaMoveFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaMoveFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaMoveFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native move-file block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaMoveFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaMoveFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaMoveFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaMoveFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaMoveFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaMoveFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaMoveFileCompletionHandler (new NIDDcvCocoaMoveFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		
		/// <summary>
		/// The reachable endpoints arrive as a single NSArray handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaProbeCompletionHandler))]
		internal delegate void DDcvCocoaProbeCompletionHandler (IntPtr block, /* NSArray* */ IntPtr arg0);
		internal static partial class SDDcvCocoaProbeCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaProbeCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// The array handle is turned into DcvCocoaProbeEndpoint[] before the handler runs.
				DcvCocoaProbeCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaProbeCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFArray.ArrayFromHandle<DcvCocoaProbeEndpoint> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaProbeCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native probe block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaProbeCompletionHandler : TrampolineBlockBase {
			DDcvCocoaProbeCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaProbeCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaProbeCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaProbeCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaProbeCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaProbeCompletionHandler (new NIDDcvCocoaProbeCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (DcvCocoaProbeEndpoint[] arg0)
			{
				// A null array is refused, but an empty array is sent as an empty NSArray.
				if (arg0 == null)
					throw new ArgumentNullException ("arg0");
				var a0 = arg0 == null ? null : Foundation.NSArray.FromNSObjects<DcvCocoaProbeEndpoint> (arg0);
				this.invoker (this.BlockPointer, a0.GetHandle ());
				if (a0 != null) a0.Dispose ();
			}
		}
		
		/// <summary>
		/// The path handle comes first, then the error handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaRetrieveFileCompletionHandler))]
		internal delegate void DDcvCocoaRetrieveFileCompletionHandler (IntPtr block, /* NSString* */ IntPtr arg0, /* NSError* */ IntPtr arg1);
		internal static partial class SDDcvCocoaRetrieveFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaRetrieveFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1)
			{
				// The path is copied to a managed string, and a nil error arrives as null.
				DcvCocoaRetrieveFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaRetrieveFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFString.FromHandle (arg0), Runtime.GetNSObject<Foundation.NSError> (arg1)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaRetrieveFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native retrieve-file block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaRetrieveFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaRetrieveFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaRetrieveFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaRetrieveFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaRetrieveFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaRetrieveFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaRetrieveFileCompletionHandler (new NIDDcvCocoaRetrieveFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (string arg0, Foundation.NSError arg1)
			{
				// The error handle is taken before the path's native string is created, and only
				// the path needs freeing afterwards.
				var a1 = arg1.GetHandle ();
				var a0 = CFString.CreateNative (arg0);
				this.invoker (this.BlockPointer, a0, a1);
				CFString.ReleaseNative (a0);
			}
		}
		
		/// <summary>
		/// Two ulong counts, passed by value.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaRetrieveFileProgressHandler))]
		internal delegate void DDcvCocoaRetrieveFileProgressHandler (IntPtr block, ulong arg0, ulong arg1);
		internal static partial class SDDcvCocoaRetrieveFileProgressHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaRetrieveFileProgressHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, ulong arg0, ulong arg1)
			{
				// The counts are forwarded unchanged.
				DcvCocoaRetrieveFileProgressHandler block_handler = BlockLiteral.GetTarget<DcvCocoaRetrieveFileProgressHandler> (block);
				if (block_handler != null)
					block_handler (
					// pass the rest of the args directly
					arg0, arg1
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaRetrieveFileProgressHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native retrieve-progress block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaRetrieveFileProgressHandler : TrampolineBlockBase {
			DDcvCocoaRetrieveFileProgressHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaRetrieveFileProgressHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaRetrieveFileProgressHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaRetrieveFileProgressHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaRetrieveFileProgressHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaRetrieveFileProgressHandler (new NIDDcvCocoaRetrieveFileProgressHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (ulong arg0, ulong arg1)
			{
				this.invoker (this.BlockPointer, arg0, arg1);
			}
		}
		
		/// <summary>
		/// The error handle follows the block.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaUploadFileCompletionHandler))]
		internal delegate void DDcvCocoaUploadFileCompletionHandler (IntPtr block, /* NSError* */ IntPtr arg0);
		internal static partial class SDDcvCocoaUploadFileCompletionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaUploadFileCompletionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0)
			{
				// A nil error arrives as null.
				DcvCocoaUploadFileCompletionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaUploadFileCompletionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					Runtime.GetNSObject<Foundation.NSError> (arg0)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaUploadFileCompletionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native upload-completion block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaUploadFileCompletionHandler : TrampolineBlockBase {
			DDcvCocoaUploadFileCompletionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaUploadFileCompletionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaUploadFileCompletionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaUploadFileCompletionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaUploadFileCompletionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaUploadFileCompletionHandler (new NIDDcvCocoaUploadFileCompletionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (Foundation.NSError arg0)
			{
				var a0 = arg0.GetHandle ();
				this.invoker (this.BlockPointer, a0);
			}
		}
		
		/// <summary>
		/// Two ulong counts, passed by value.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaUploadFileProgressHandler))]
		internal delegate void DDcvCocoaUploadFileProgressHandler (IntPtr block, ulong arg0, ulong arg1);
		internal static partial class SDDcvCocoaUploadFileProgressHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaUploadFileProgressHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, ulong arg0, ulong arg1)
			{
				// The counts are forwarded unchanged.
				DcvCocoaUploadFileProgressHandler block_handler = BlockLiteral.GetTarget<DcvCocoaUploadFileProgressHandler> (block);
				if (block_handler != null)
					block_handler (
					// pass the rest of the args directly
					arg0, arg1
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaUploadFileProgressHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native upload-progress block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaUploadFileProgressHandler : TrampolineBlockBase {
			DDcvCocoaUploadFileProgressHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaUploadFileProgressHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaUploadFileProgressHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaUploadFileProgressHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaUploadFileProgressHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaUploadFileProgressHandler (new NIDDcvCocoaUploadFileProgressHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (ulong arg0, ulong arg1)
			{
				this.invoker (this.BlockPointer, arg0, arg1);
			}
		}
		
		/// <summary>
		/// Only the block pointer: no arguments.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnCompleteRequestHandler))]
		internal delegate void DDcvCocoaWebauthnCompleteRequestHandler (IntPtr block);
		internal static partial class SDDcvCocoaWebauthnCompleteRequestHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnCompleteRequestHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block)
			{
				// No conversion; the target is just called.
				DcvCocoaWebauthnCompleteRequestHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnCompleteRequestHandler> (block);
				if (block_handler != null)
					block_handler (
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnCompleteRequestHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native request-completion block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnCompleteRequestHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnCompleteRequestHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnCompleteRequestHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnCompleteRequestHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnCompleteRequestHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnCompleteRequestHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnCompleteRequestHandler (new NIDDcvCocoaWebauthnCompleteRequestHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke ()
			{
				this.invoker (this.BlockPointer);
			}
		}
		
		/// <summary>
		/// Two NSString handles.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnConfirmationHandler))]
		internal delegate void DDcvCocoaWebauthnConfirmationHandler (IntPtr block, /* NSString* */ IntPtr arg0, /* NSString* */ IntPtr arg1);
		internal static partial class SDDcvCocoaWebauthnConfirmationHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnConfirmationHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1)
			{
				// Both strings are copied to managed strings before the handler runs.
				DcvCocoaWebauthnConfirmationHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnConfirmationHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFString.FromHandle (arg0), CFString.FromHandle (arg1)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnConfirmationHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native confirmation block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnConfirmationHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnConfirmationHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnConfirmationHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnConfirmationHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnConfirmationHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnConfirmationHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnConfirmationHandler (new NIDDcvCocoaWebauthnConfirmationHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (string arg0, string arg1)
			{
				// Both strings are checked before either native string is created, so a throw
				// leaves nothing to free.
				if (arg0 == null)
					throw new ArgumentNullException ("arg0");
				if (arg1 == null)
					throw new ArgumentNullException ("arg1");
				var a0 = CFString.CreateNative (arg0);
				var a1 = CFString.CreateNative (arg1);
				this.invoker (this.BlockPointer, a0, a1);
				CFString.ReleaseNative (a0);
				CFString.ReleaseNative (a1);
			}
		}
		
		/// <summary>
		/// An NSArray of strings, then one NSString.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnCredentialSelectionHandler))]
		internal delegate void DDcvCocoaWebauthnCredentialSelectionHandler (IntPtr block, /* NSArray* */ IntPtr arg0, /* NSString* */ IntPtr arg1);
		internal static partial class SDDcvCocoaWebauthnCredentialSelectionHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnCredentialSelectionHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, IntPtr arg0, IntPtr arg1)
			{
				// The array handle becomes string[] and the second handle becomes a string.
				DcvCocoaWebauthnCredentialSelectionHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnCredentialSelectionHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					CFArray.StringArrayFromHandle (arg0), CFString.FromHandle (arg1)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnCredentialSelectionHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native credential-selection block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnCredentialSelectionHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnCredentialSelectionHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnCredentialSelectionHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnCredentialSelectionHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnCredentialSelectionHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnCredentialSelectionHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnCredentialSelectionHandler (new NIDDcvCocoaWebauthnCredentialSelectionHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (string[] arg0, string arg1)
			{
				// Both arguments are checked before the NSArray or the native string is created.
				if (arg0 == null)
					throw new ArgumentNullException ("arg0");
				if (arg1 == null)
					throw new ArgumentNullException ("arg1");
				var a0 = arg0 == null ? null : Foundation.NSArray.FromStrings (arg0);
				var a1 = CFString.CreateNative (arg1);
				this.invoker (this.BlockPointer, a0.GetHandle (), a1);
				// The NSArray and the native string are both freed after the call; native code
				// that keeps either must retain it.
				if (a0 != null) a0.Dispose ();
				CFString.ReleaseNative (a1);
			}
		}
		
		/// <summary>
		/// The flag is a one-byte C bool, not a BOOL.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnPinHandler))]
		internal delegate void DDcvCocoaWebauthnPinHandler (IntPtr block, byte /* bool, not BOOL */ arg0, ulong arg1);
		internal static partial class SDDcvCocoaWebauthnPinHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnPinHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, byte arg0, ulong arg1)
			{
				DcvCocoaWebauthnPinHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnPinHandler> (block);
				// Any non-zero byte reads as true.
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					arg0 != 0, arg1
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnPinHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native PIN block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnPinHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnPinHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnPinHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnPinHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnPinHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnPinHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnPinHandler (new NIDDcvCocoaWebauthnPinHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (bool arg0, ulong arg1)
			{
				// true is sent as 1 and false as 0.
				this.invoker (this.BlockPointer, arg0 ? (byte) 1 : (byte) 0, arg1);
			}
		}
		
		/// <summary>
		/// Only the block pointer: no arguments.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnPinSetupHandler))]
		internal delegate void DDcvCocoaWebauthnPinSetupHandler (IntPtr block);
		internal static partial class SDDcvCocoaWebauthnPinSetupHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnPinSetupHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block)
			{
				// No conversion; the target is just called.
				DcvCocoaWebauthnPinSetupHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnPinSetupHandler> (block);
				if (block_handler != null)
					block_handler (
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnPinSetupHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native PIN-setup block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnPinSetupHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnPinSetupHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnPinSetupHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnPinSetupHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnPinSetupHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnPinSetupHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnPinSetupHandler (new NIDDcvCocoaWebauthnPinSetupHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke ()
			{
				this.invoker (this.BlockPointer);
			}
		}
		
		/// <summary>
		/// The request type by value, then an NSString handle.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.Cdecl)]
		[UserDelegateType (typeof(DcvCocoaWebauthnTouchHandler))]
		internal delegate void DDcvCocoaWebauthnTouchHandler (IntPtr block, /* DcvCocoaWebauthnTouchRequestType */ DcvCocoaWebauthnTouchRequestType arg0, /* NSString* */ IntPtr arg1);
		internal static partial class SDDcvCocoaWebauthnTouchHandler {
			// Delegate creator

			[UnmanagedCallersOnly]
			[Preserve (Conditional=true)]  // This attribute ensures the marked code is preserved by the linker
			[UserDelegateType (typeof(DcvCocoaWebauthnTouchHandler))]  // This attribute provides codegen type information and the default manner in which to invoke this delegate
			internal static void Invoke (IntPtr block, DcvCocoaWebauthnTouchRequestType arg0, IntPtr arg1)
			{
				// The request type passes unchanged; the string is copied to a managed string.
				DcvCocoaWebauthnTouchHandler block_handler = BlockLiteral.GetTarget<DcvCocoaWebauthnTouchHandler> (block);
				if (block_handler != null)
					block_handler (
					// convert each native argument into a .NET argument
					arg0, CFString.FromHandle (arg1)
					);
			}
			
			internal static BlockLiteral CreateNullableBlock (DcvCocoaWebauthnTouchHandler callback)
			{
				if (callback == null)
					return new BlockLiteral ();
				return CreateBlock (callback);
			}
		}
		
		/// <summary>
		/// Native touch block as a managed delegate.
		/// </summary>
		internal sealed class NIDDcvCocoaWebauthnTouchHandler : TrampolineBlockBase {
			DDcvCocoaWebauthnTouchHandler invoker;
			
			// Constructor used to create the desired type
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe NIDDcvCocoaWebauthnTouchHandler (BlockLiteral *block) : base (block)
			{
				this.invoker = block->GetDelegateForBlock<DDcvCocoaWebauthnTouchHandler> ();
			}
			
			[Preserve (Conditional=true)]
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			public unsafe static DcvCocoaWebauthnTouchHandler Create (IntPtr block)
			{
				if (block == IntPtr.Zero)
					return null;
				var del = (DcvCocoaWebauthnTouchHandler) GetExistingManagedDelegate (block);
				return del ?? new DcvCocoaWebauthnTouchHandler (new NIDDcvCocoaWebauthnTouchHandler ((BlockLiteral *) block).Invoke);
			}
			
			[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
			void Invoke (DcvCocoaWebauthnTouchRequestType arg0, string arg1)
			{
				// A null string is refused before a native string is created. The request type
				// needs no check.
				if (arg1 == null)
					throw new ArgumentNullException ("arg1");
				var a1 = CFString.CreateNative (arg1);
				this.invoker (this.BlockPointer, arg0, a1);
				CFString.ReleaseNative (a1);
			}
		}
		
	}
}
