/*
 * Exposes a native Objective-C printer object to .NET. Each member converts its managed arguments
 * to native form: strings become CFString handles and delegates become block literals. It then
 * sends the matching selector to the wrapped object and converts any result back. Whether a call
 * goes to the object itself or to its superclass implementation is fixed once per instance by
 * IsDirectBinding, which every constructor sets. Retrieving, discarding and stopping a retrieval
 * are all keyed by one resource identifier string, and their outcomes arrive only through the
 * callbacks passed in. FilePrinterStatus reads the current state on demand.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


using ApiDefinitions;
using CoreFoundation;
using DCVcocoabindings;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings {
	[Register ("DcvCocoaPrinter", true)]
	public unsafe class DcvCocoaPrinter : NSObject {
		/// <summary>
		/// Selector handles are looked up once, when the type is first used, and are shared by all
		/// instances; each one matches the selector string in the Export attribute of the member
		/// that sends it.
		/// </summary>
		static readonly IntPtr selDiscardFile_CompletionHandler_XHandle = Selector.GetHandle ("discardFile:completionHandler:");
		static readonly IntPtr selFilePrinterStatusXHandle = Selector.GetHandle ("filePrinterStatus");
		static readonly IntPtr selRegisterFilePrintedHandler_XHandle = Selector.GetHandle ("registerFilePrintedHandler:");
		static readonly IntPtr selRetrieveFile_CompletionHandler_ProgressHandler_XHandle = Selector.GetHandle ("retrieveFile:completionHandler:progressHandler:");
		static readonly IntPtr selStopRetrieveFile_XHandle = Selector.GetHandle ("stopRetrieveFile:");
		/// <summary>
		/// Handle of the native class registered under this name; ClassHandle returns it so the
		/// runtime can create and identify instances of this type.
		/// </summary>
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly IntPtr class_ptr = Class.GetHandle ("DcvCocoaPrinter");

		public override NativeHandle ClassHandle { get { return class_ptr; } }

		[Export ("init")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public DcvCocoaPrinter () : base (NSObjectFlag.Empty)
		{
			// True only when the runtime type is declared in the binding assembly itself. A
			// managed subclass from another assembly gets false, so messages go to SuperHandle and
			// do not re-enter that subclass's own exported overrides.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
			if (IsDirectBinding) {
				// The handle returned by init becomes this wrapper's native object.
				InitializeHandle (Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		/// <summary>
		/// Lets a subclass skip the native init here and run its own initializer instead.
		/// </summary>
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected DcvCocoaPrinter (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		/// <summary>
		/// Wraps a native object that already exists, taking its handle without sending init.
		/// </summary>
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaPrinter (NativeHandle handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		[Export ("discardFile:completionHandler:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual void DiscardFile (string resourceId, [BlockProxy (typeof (ObjCRuntime.Trampolines.NIDDcvCocoaDiscardFileCompletionHandler))] DcvCocoaDiscardFileCompletionHandler completionHandler)
		{
			// A null identifier throws before any native string is created, so nothing is left to
			// release.
			if (resourceId == null)
				throw new ArgumentNullException (nameof (resourceId));
			var nsresourceId = CFString.CreateNative (resourceId);
			// CreateNullableBlock accepts a null delegate. In that case b0 stays null, and the
			// native side receives nil rather than a block.
			var blockCompletionHandler = Trampolines.SDDcvCocoaDiscardFileCompletionHandler.CreateNullableBlock (completionHandler);
			try {
				BlockLiteral* b0 = null;
				if (completionHandler != null)
					b0 = &blockCompletionHandler;
				if (IsDirectBinding) {
					Messaging.void_objc_msgSend_NativeHandle_NativeHandle (this.Handle, selDiscardFile_CompletionHandler_XHandle, nsresourceId, (IntPtr) b0);
				} else {
					Messaging.void_objc_msgSendSuper_NativeHandle_NativeHandle (this.SuperHandle, selDiscardFile_CompletionHandler_XHandle, nsresourceId, (IntPtr) b0);
				}
                CFString.ReleaseNative (nsresourceId);
			} finally {
				// b0 points at this local block literal, so it is disposed only after the send has
				// returned, on both the normal and the exception path.
				blockCompletionHandler.Dispose ();
			}
		}

		[Export ("registerFilePrintedHandler:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual void RegisterFilePrintedHandler ([BlockProxy (typeof (ObjCRuntime.Trampolines.NIDDcvCocoaFilePrintedHandler))] DcvCocoaFilePrintedHandler handler)
		{
			// This handler is required, unlike the optional completion handlers of DiscardFile and
			// RetrieveFile. A null handler throws before any block is built.
			if (handler == null)
				throw new ArgumentNullException (nameof (handler));
			// CreateBlock is used instead of CreateNullableBlock because the handler is known to
			// be non-null, so b0 always points to a real block.
			var blockHandler = Trampolines.SDDcvCocoaFilePrintedHandler.CreateBlock (handler);
			try {
				var b0 = &blockHandler;
				if (IsDirectBinding) {
					Messaging.void_objc_msgSend_NativeHandle (this.Handle, selRegisterFilePrintedHandler_XHandle, (IntPtr) b0);
				} else {
					Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selRegisterFilePrintedHandler_XHandle, (IntPtr) b0);
				}
			} finally {
				blockHandler.Dispose ();
			}
		}

		[Export ("retrieveFile:completionHandler:progressHandler:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual void RetrieveFile (string resourceId, [BlockProxy (typeof (ObjCRuntime.Trampolines.NIDDcvCocoaRetrieveFileCompletionHandler))] DcvCocoaRetrieveFileCompletionHandler completionHandler, [BlockProxy (typeof (ObjCRuntime.Trampolines.NIDDcvCocoaRetrieveFileProgressHandler))] DcvCocoaRetrieveFileProgressHandler progressHandler)
		{
			if (resourceId == null)
				throw new ArgumentNullException (nameof (resourceId));
			var nsresourceId = CFString.CreateNative (resourceId);
			var blockCompletionHandler = Trampolines.SDDcvCocoaRetrieveFileCompletionHandler.CreateNullableBlock (completionHandler);
			try {
				// The completion and progress blocks are built in nested try blocks so each is
				// disposed even if building or sending a later one throws. Either delegate may be
				// null; its position is then sent as nil.
				BlockLiteral* b0 = null;
				if (completionHandler != null)
					b0 = &blockCompletionHandler;
				var blockProgressHandler = Trampolines.SDDcvCocoaRetrieveFileProgressHandler.CreateNullableBlock (progressHandler);
				try {
					BlockLiteral* b1 = null;
					if (progressHandler != null)
						b1 = &blockProgressHandler;
					if (IsDirectBinding) {
						// Three pointer-sized arguments follow the selector: the native identifier
						// string, then the completion block and the progress block, in the order
						// of the selector's parts.
						Messaging.void_objc_msgSend_NativeHandle_NativeHandle_NativeHandle (this.Handle, selRetrieveFile_CompletionHandler_ProgressHandler_XHandle, nsresourceId, (IntPtr) b0, (IntPtr) b1);
					} else {
						Messaging.void_objc_msgSendSuper_NativeHandle_NativeHandle_NativeHandle (this.SuperHandle, selRetrieveFile_CompletionHandler_ProgressHandler_XHandle, nsresourceId, (IntPtr) b0, (IntPtr) b1);
					}
                    CFString.ReleaseNative (nsresourceId);
				} finally {
					// The progress block is disposed first, then the completion block in the outer
					// finally, reversing the order in which they were created.
					blockProgressHandler.Dispose ();
				}
			} finally {
				blockCompletionHandler.Dispose ();
			}
		}

		[Export ("stopRetrieveFile:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual void StopRetrieveFile (string resourceId)
		{
			// Takes the same identifier string that was passed to RetrieveFile. No callback is
			// involved, so only the native string needs converting and releasing.
			if (resourceId == null)
				throw new ArgumentNullException (nameof (resourceId));
			var nsresourceId = CFString.CreateNative (resourceId);
			if (IsDirectBinding) {
				Messaging.void_objc_msgSend_NativeHandle (this.Handle, selStopRetrieveFile_XHandle, nsresourceId);
			} else {
				Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selStopRetrieveFile_XHandle, nsresourceId);
			}
            CFString.ReleaseNative (nsresourceId);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual DcvCocoaStreamingStatus FilePrinterStatus {
			[Export ("filePrinterStatus")]
			get {
				if (IsDirectBinding) {
					// The native status comes back as a 32-bit unsigned value and is cast without
					// a range check, so a value with no matching member still becomes a
					// DcvCocoaStreamingStatus.
					return (DcvCocoaStreamingStatus) Messaging.UInt32_objc_msgSend (this.Handle, selFilePrinterStatusXHandle);
				} else {
					return (DcvCocoaStreamingStatus) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selFilePrinterStatusXHandle);
				}
			}
		}
	}
}
