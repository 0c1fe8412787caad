/*
 * Exposes a native Objective-C display object to managed code: each member sends a fixed selector
 * to the wrapped object and converts the reply into managed types. Every call checks
 * IsDirectBinding and messages either the object itself or, for a managed subclass from another
 * assembly, its native superclass through SuperHandle. Selector and class handles are resolved
 * once into static fields and reused by every call. Map and RequestLayout pass caller-built
 * objects in, RegisterLayoutReceivedHandler hands a managed callback over as a block, and the
 * properties read caps, status and layout and read or set scaling and streaming mode.
 */
namespace DCVcocoabindings;

using System;
using System.ComponentModel;
using ObjCRuntime;
using Foundation;
using AppKit;
using ApiDefinitions;

/// <summary>
/// Ties this managed type to the native class of the same name; the true flag marks it as a wrapper
/// over an existing native class.
/// </summary>
[Register("DcvCocoaDisplay", true)]
public class DcvCocoaDisplay : NSObject
{
	/// <summary>
	/// Selector names kept as constants; the calls below use the handle fields, not these strings.
	/// </summary>
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selCapsX = "caps";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selDisplayStatusX = "displayStatus";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selImageScalingX = "imageScaling";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selLayoutX = "layout";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selMap_Error_X = "map:error:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selRegisterLayoutReceivedHandler_X = "registerLayoutReceivedHandler:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selRequestLayout_X = "requestLayout:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selSetImageScaling_X = "setImageScaling:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selSetStreamingMode_X = "setStreamingMode:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selStreamingModeX = "streamingMode";
	/// <summary>
	/// Each selector is resolved once when the type is first used, so no call repeats the name
	/// lookup.
	/// </summary>
	private static readonly NativeHandle selCapsXHandle = Selector.GetHandle ("caps");
	private static readonly NativeHandle selDisplayStatusXHandle = Selector.GetHandle ("displayStatus");
	private static readonly NativeHandle selImageScalingXHandle = Selector.GetHandle ("imageScaling");
	private static readonly NativeHandle selLayoutXHandle = Selector.GetHandle ("layout");
	private static readonly NativeHandle selMap_Error_XHandle = Selector.GetHandle ("map:error:");
	private static readonly NativeHandle selRegisterLayoutReceivedHandler_XHandle = Selector.GetHandle ("registerLayoutReceivedHandler:");
	private static readonly NativeHandle selRequestLayout_XHandle = Selector.GetHandle ("requestLayout:");
	private static readonly NativeHandle selSetImageScaling_XHandle = Selector.GetHandle ("setImageScaling:");
	private static readonly NativeHandle selSetStreamingMode_XHandle = Selector.GetHandle ("setStreamingMode:");
	private static readonly NativeHandle selStreamingModeXHandle = Selector.GetHandle ("streamingMode");
	/// <summary>
	/// The native class handle is resolved by name, and ClassHandle hands it to the runtime for
	/// allocating and identifying instances.
	/// </summary>
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	static readonly NativeHandle class_ptr = Class.GetHandle ("DcvCocoaDisplay");
	public override NativeHandle ClassHandle => class_ptr;
	/// <summary>
	/// The base call with NSObjectFlag.Empty leaves an allocated but uninitialized native object;
	/// init is then sent and its return value, which may be a different object, becomes the handle.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[Export ("init")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public DcvCocoaDisplay () : base (NSObjectFlag.Empty)
	{
		// True only when the runtime type is declared in this binding assembly; a subclass from
		// another assembly gets false and sends through objc_msgSendSuper, reaching the native
		// implementation rather than its own registered overrides.
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		if (IsDirectBinding) {
			InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
		} else {
			InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
		}
	}
	/// <summary>
	/// For subclasses that do their own native initialization; it only sets the dispatch flag.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected DcvCocoaDisplay (NSObjectFlag t)
		: base (t)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// Wraps a native object that already exists, as the runtime does for instances returned from
	/// native code.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected internal DcvCocoaDisplay (NativeHandle handle)
		: base (handle)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// Sends map:error: with all mappings in one NSArray and returns the native result.
	/// </summary>
	[Export ("map:error:")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual unsafe bool Map (DcvCocoaDisplayMapping[] mappings, out NSError error)
	{
		// A null array throws before anything is sent; an empty array goes through as an empty
		// NSArray.
		if (mappings is null)
			ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (mappings));
		// Starts at zero so that error comes back null when the native method leaves the slot
		// unwritten.
		NativeHandle byRefError_ptr = IntPtr.Zero;
		NSArray arg0 = NSArray.FromNSObjects<DcvCocoaDisplayMapping> (mappings);
		bool ret;
		if (IsDirectBinding) {
			// The native BOOL arrives as a byte, so any nonzero value counts as true.
			ret = Messaging.bool_objc_msgSend_NativeHandle_ref_NativeHandle (this.Handle, selMap_Error_XHandle, arg0.Handle, &byRefError_ptr) != 0;
		} else {
			ret = Messaging.bool_objc_msgSendSuper_NativeHandle_ref_NativeHandle (this.SuperHandle, selMap_Error_XHandle, arg0.Handle, &byRefError_ptr) != 0;
		}
		// Drops this method's reference to the temporary array once the call has returned.
		arg0.Dispose ();
		error = Runtime.GetNSObject<NSError> (byRefError_ptr);
		return ret;
	}
	/// <summary>
	/// Hands the managed delegate to native code wrapped in an Objective-C block.
	/// </summary>
	[Export ("registerLayoutReceivedHandler:")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual unsafe void RegisterLayoutReceivedHandler ([BlockProxy (typeof (ObjCRuntime.Trampolines.NIDDcvCocoaLayoutReceivedHandler))] DcvCocoaLayoutReceivedHandler handler)
	{
		if (handler is null)
			ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (handler));
		// Builds a block literal on the stack whose invoke path forwards to the delegate through
		// the SDDcvCocoaLayoutReceivedHandler trampoline.
		var block_handler = Trampolines.SDDcvCocoaLayoutReceivedHandler.CreateBlock (handler);
		// Native code gets the address of this stack literal, valid only for the duration of the
		// send; keeping the handler longer requires copying the block, as usual for Objective-C
		// blocks.
		BlockLiteral *block_ptr_handler = &block_handler;
		try {
			if (IsDirectBinding) {
				Messaging.void_objc_msgSend_NativeHandle (this.Handle, selRegisterLayoutReceivedHandler_XHandle, (NativeHandle) (IntPtr) block_ptr_handler);
			} else {
				Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selRegisterLayoutReceivedHandler_XHandle, (NativeHandle) (IntPtr) block_ptr_handler);
			}
		} finally {
			// Runs even if the send throws, releasing what the literal holds for the delegate.
			block_handler.Dispose ();
		}
	}
	[Export ("requestLayout:")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual void RequestLayout (DcvCocoaDisplayLayout layout)
	{
		// Throws ArgumentNullException naming layout when it is null, before any message is sent.
		var nativelayout = layout.GetNonNullHandle (nameof (layout));
		if (IsDirectBinding) {
			Messaging.void_objc_msgSend_NativeHandle (this.Handle, selRequestLayout_XHandle, nativelayout);
		} else {
			Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selRequestLayout_XHandle, nativelayout);
		}
	}
	/// <summary>
	/// GetNSObject reuses an existing managed wrapper for the same native handle when one exists.
	/// </summary>
	[Export ("caps", ArgumentSemantic.Copy)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual DcvCocoaDisplayCaps Caps {
		get {
			if (IsDirectBinding) {
				// The null-forgiving operator only silences the compiler; a nil from native still
				// yields null.
				return Runtime.GetNSObject<DcvCocoaDisplayCaps> (Messaging.NativeHandle_objc_msgSend (this.Handle, selCapsXHandle))!;
			} else {
				return Runtime.GetNSObject<DcvCocoaDisplayCaps> (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selCapsXHandle))!;
			}
		}
	}
	[Export ("displayStatus")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual DcvCocoaStreamingStatus DisplayStatus {
		get {
			if (IsDirectBinding) {
				// The 32-bit value is cast to the enum with no range check, so an unnamed value
				// passes through unchanged.
				return (DcvCocoaStreamingStatus) Messaging.UInt32_objc_msgSend (this.Handle, selDisplayStatusXHandle);
			} else {
				return (DcvCocoaStreamingStatus) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selDisplayStatusXHandle);
			}
		}
	}
	[Export ("imageScaling", ArgumentSemantic.Assign)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual DcvCocoaScaling ImageScaling {
		get {
			if (IsDirectBinding) {
				return (DcvCocoaScaling) Messaging.UInt32_objc_msgSend (this.Handle, selImageScalingXHandle);
			} else {
				return (DcvCocoaScaling) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selImageScalingXHandle);
			}
		}
		// Sends the enum's underlying value as a 32-bit unsigned integer with no validation on
		// this side.
		[Export ("setImageScaling:", ArgumentSemantic.Assign)]
		set {
			if (IsDirectBinding) {
				Messaging.void_objc_msgSend_UInt32 (this.Handle, selSetImageScaling_XHandle, (uint) value);
			} else {
				Messaging.void_objc_msgSendSuper_UInt32 (this.SuperHandle, selSetImageScaling_XHandle, (uint) value);
			}
		}
	}
	/// <summary>
	/// Fetched from native on each read, like Caps, and null when native returns nil.
	/// </summary>
	[Export ("layout", ArgumentSemantic.Copy)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual DcvCocoaDisplayLayout Layout {
		get {
			if (IsDirectBinding) {
				return Runtime.GetNSObject<DcvCocoaDisplayLayout> (Messaging.NativeHandle_objc_msgSend (this.Handle, selLayoutXHandle))!;
			} else {
				return Runtime.GetNSObject<DcvCocoaDisplayLayout> (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selLayoutXHandle))!;
			}
		}
	}
	/// <summary>
	/// Same unchecked 32-bit enum conversion as ImageScaling, in both directions.
	/// </summary>
	[Export ("streamingMode", ArgumentSemantic.Assign)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual DcvCocoaStreamingMode StreamingMode {
		get {
			if (IsDirectBinding) {
				return (DcvCocoaStreamingMode) Messaging.UInt32_objc_msgSend (this.Handle, selStreamingModeXHandle);
			} else {
				return (DcvCocoaStreamingMode) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selStreamingModeXHandle);
			}
		}
		[Export ("setStreamingMode:", ArgumentSemantic.Assign)]
		set {
			if (IsDirectBinding) {
				Messaging.void_objc_msgSend_UInt32 (this.Handle, selSetStreamingMode_XHandle, (uint) value);
			} else {
				Messaging.void_objc_msgSendSuper_UInt32 (this.SuperHandle, selSetStreamingMode_XHandle, (uint) value);
			}
		}
	}
}
