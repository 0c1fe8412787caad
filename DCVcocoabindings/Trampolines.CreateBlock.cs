// The CreateBlock halves of the block trampolines in Trampolines.cs, written as the binding generator emits them.
using System;

using DCVcocoabindings;

namespace ObjCRuntime {
	internal static partial class Trampolines {
		internal static partial class SDDcvCocoaAuthCompletionHandler {
			/// <summary>
			/// Each CreateBlock pairs a managed callback with a pointer to its class's static
			/// Invoke. &amp;Invoke compiles only if Invoke is an unmanaged-callable static method
			/// whose parameters match the pointer type exactly, so the delegate, this pointer type
			/// and Invoke must change together. The leading IntPtr is always the block itself, and
			/// object, string and array arguments travel as native handles.
			/// </summary>
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaAuthCompletionHandler callback)
			{
				// Auth completion: after the block come the NSError handle and then the handle of
				// the array that becomes NSObject[].
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> trampoline = &Invoke;
				// BlockLiteral keeps the callback for Invoke and takes this class and the name of
				// Invoke, so the runtime can look up the method that describes the block's native
				// signature.
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaAuthCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaCompletionHandler callback)
			{
				// A single argument, the NSError handle, follows the block pointer.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaCreateFolderCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaCreateFolderCompletionHandler callback)
			{
				// Same native shape as the plain completion block; only the managed delegate type
				// differs.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaCreateFolderCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaCustomChannelMessageHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaCustomChannelMessageHandler callback)
			{
				// The message arrives as an NSData handle.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaCustomChannelMessageHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaCustomChannelStatusHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaCustomChannelStatusHandler callback)
			{
				// The status crosses by value as its uint, so its numbers must match the native
				// enum's.
				delegate* unmanaged<IntPtr, DcvCocoaCustomChannelStatus, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaCustomChannelStatusHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaDeleteFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaDeleteFileCompletionHandler callback)
			{
				// Error handle only, like the other single-error completions.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaDeleteFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaDiscardFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaDiscardFileCompletionHandler callback)
			{
				// Error handle only.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaDiscardFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaDisconnectionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaDisconnectionHandler callback)
			{
				// The disconnection reason crosses by value, so DcvCocoaDisconnectionReason's
				// numbers must equal the native values.
				delegate* unmanaged<IntPtr, DcvCocoaDisconnectionReason, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaDisconnectionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaDownloadFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaDownloadFileCompletionHandler callback)
			{
				// Error handle only.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaDownloadFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaDownloadFileProgressHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaDownloadFileProgressHandler callback)
			{
				// Done and total are two 64-bit unsigned values passed directly, in that order.
				delegate* unmanaged<IntPtr, ulong, ulong, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaDownloadFileProgressHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaFilePrintedHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaFilePrintedHandler callback)
			{
				// The printed resource id arrives as an NSString handle for the string parameter.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaFilePrintedHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaIdleWarningNotificationHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaIdleWarningNotificationHandler callback)
			{
				// The disconnect time arrives as an NSDate handle.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaIdleWarningNotificationHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaKeyboardShortcutEventHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaKeyboardShortcutEventHandler callback)
			{
				// No arguments: the function receives only the block pointer.
				delegate* unmanaged<IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaKeyboardShortcutEventHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaLayoutReceivedHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaLayoutReceivedHandler callback)
			{
				// The layout arrives as the handle of a native object.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaLayoutReceivedHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaListFolderCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaListFolderCompletionHandler callback)
			{
				// The error handle comes first and the items array handle second, matching the
				// delegate's order.
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaListFolderCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaLoggingHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaLoggingHandler callback)
			{
				// Four arguments in delegate order: the domain string handle, the NSDate handle,
				// the level by value and the message string handle; moving the level changes this
				// pointer type.
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, DcvCocoaLogLevel, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaLoggingHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaMoveFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaMoveFileCompletionHandler callback)
			{
				// Error handle only.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaMoveFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaProbeCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaProbeCompletionHandler callback)
			{
				// The reachable endpoints arrive as a single array handle.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaProbeCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaRetrieveFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaRetrieveFileCompletionHandler callback)
			{
				// The path handle comes before the error handle here, unlike the other
				// completions, which put the error first.
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaRetrieveFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaRetrieveFileProgressHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaRetrieveFileProgressHandler callback)
			{
				// Done and total are passed by value as 64-bit unsigned values.
				delegate* unmanaged<IntPtr, ulong, ulong, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaRetrieveFileProgressHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaUploadFileCompletionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaUploadFileCompletionHandler callback)
			{
				// Error handle only.
				delegate* unmanaged<IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaUploadFileCompletionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaUploadFileProgressHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaUploadFileProgressHandler callback)
			{
				// Done and total are passed by value as 64-bit unsigned values.
				delegate* unmanaged<IntPtr, ulong, ulong, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaUploadFileProgressHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnCompleteRequestHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnCompleteRequestHandler callback)
			{
				// No arguments beyond the block pointer.
				delegate* unmanaged<IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnCompleteRequestHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnConfirmationHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnConfirmationHandler callback)
			{
				// Two string handles: the username, then the relying party.
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnConfirmationHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnCredentialSelectionHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnCredentialSelectionHandler callback)
			{
				// The profiles array handle comes first, then the relying party string handle.
				delegate* unmanaged<IntPtr, IntPtr, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnCredentialSelectionHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnPinHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnPinHandler callback)
			{
				// bool is not blittable, so retry crosses as a byte, where non-zero means true;
				// attemptsRemaining follows as a ulong.
				delegate* unmanaged<IntPtr, byte, ulong, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnPinHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnPinSetupHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnPinSetupHandler callback)
			{
				// No arguments beyond the block pointer.
				delegate* unmanaged<IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnPinSetupHandler), nameof (Invoke));
			}
		}
		internal static partial class SDDcvCocoaWebauthnTouchHandler {
			[BindingImpl (BindingImplOptions.Optimizable)]
			internal static unsafe BlockLiteral CreateBlock (DcvCocoaWebauthnTouchHandler callback)
			{
				// The request type crosses by value between the block pointer and the
				// relying-party string handle.
				delegate* unmanaged<IntPtr, DcvCocoaWebauthnTouchRequestType, IntPtr, void> trampoline = &Invoke;
				return new BlockLiteral (trampoline, callback, typeof (SDDcvCocoaWebauthnTouchHandler), nameof (Invoke));
			}
		}
	}
}
