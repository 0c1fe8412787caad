/*
 * Wraps a native capabilities object with three read-only unsigned 32-bit values, fetched through
 * the max_heads, max_head_width and max_head_height selectors. Each getter sends its cached
 * selector on every access and returns the native value unchanged, using the superclass send for
 * subclasses declared in other assemblies.
 */
namespace DCVcocoabindings;

using System.ComponentModel;
using ObjCRuntime;
using Foundation;
using AppKit;
using ApiDefinitions;

/// <summary>
/// Ties this type to the native class of the same name; DcvCocoaDisplay.Caps obtains instances
/// through GetNSObject.
/// </summary>
[Register("DcvCocoaDisplayCaps", true)]
public class DcvCocoaDisplayCaps : NSObject
{
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selMax_head_heightX = "max_head_height";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selMax_head_widthX = "max_head_width";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selMax_headsX = "max_heads";
	/// <summary>
	/// Resolved once when the type is first used, so each getter skips the selector lookup.
	/// </summary>
	private static readonly NativeHandle selMax_head_heightXHandle = Selector.GetHandle ("max_head_height");
	private static readonly NativeHandle selMax_head_widthXHandle = Selector.GetHandle ("max_head_width");
	private static readonly NativeHandle selMax_headsXHandle = Selector.GetHandle ("max_heads");
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	static readonly NativeHandle class_ptr = Class.GetHandle ("DcvCocoaDisplayCaps");
	public override NativeHandle ClassHandle => class_ptr;
	/// <summary>
	/// Allocates, sends init, and stores whatever init returns as the handle.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[Export ("init")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public DcvCocoaDisplayCaps () : base (NSObjectFlag.Empty)
	{
		// False for subclasses declared in other assemblies, which then reach the native getters
		// through SuperHandle.
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		if (IsDirectBinding) {
			InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
		} else {
			InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
		}
	}
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected DcvCocoaDisplayCaps (NSObjectFlag t)
		: base (t)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// Wraps an existing native object by handle, such as the one behind DcvCocoaDisplay.Caps.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected internal DcvCocoaDisplayCaps (NativeHandle handle)
		: base (handle)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// The raw uint is returned with no conversion, bounds or default, so zero is exactly what
	/// native reported.
	/// </summary>
	[Export ("max_head_height")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Max_head_height {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selMax_head_heightXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selMax_head_heightXHandle);
			}
		}
	}
	[Export ("max_head_width")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Max_head_width {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selMax_head_widthXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selMax_head_widthXHandle);
			}
		}
	}
	[Export ("max_heads")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Max_heads {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selMax_headsXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selMax_headsXHandle);
			}
		}
	}
}
