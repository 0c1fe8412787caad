/*
 * Wraps a native display-head object carrying a name, a primary flag, x and y, width, height and
 * dpi. A head is either built from managed values by the seven-argument constructor, which hands
 * them all to the native initializer in one message, or wrapped from an existing native object.
 * Every property is read-only and is fetched from native on each access, with nothing cached on
 * the managed side. Dispatch follows the IsDirectBinding rule, sending to the object itself or to
 * its native superclass.
 */
namespace DCVcocoabindings;

using System.ComponentModel;
using ObjCRuntime;
using Foundation;
using AppKit;
using ApiDefinitions;

/// <summary>
/// Ties this type to the native class of the same name, as a wrapper over an existing class.
/// </summary>
[Register("DcvCocoaDisplayHead", true)]
public class DcvCocoaDisplayHead : NSObject
{
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selDpiX = "dpi";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selHeightX = "height";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selInitWith_IsPrimary_X_Y_Width_Height_Dpi_X = "initWith:isPrimary:x:y:width:height:dpi:";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selIsPrimaryX = "isPrimary";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selNameX = "name";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selWidthX = "width";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selXX = "x";
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	const string selYX = "y";
	private static readonly NativeHandle selDpiXHandle = Selector.GetHandle ("dpi");
	private static readonly NativeHandle selHeightXHandle = Selector.GetHandle ("height");
	/// <summary>
	/// The initializer's selector has one colon per argument, in the same order the constructor
	/// passes them.
	/// </summary>
	private static readonly NativeHandle selInitWith_IsPrimary_X_Y_Width_Height_Dpi_XHandle = Selector.GetHandle ("initWith:isPrimary:x:y:width:height:dpi:");
	private static readonly NativeHandle selIsPrimaryXHandle = Selector.GetHandle ("isPrimary");
	private static readonly NativeHandle selNameXHandle = Selector.GetHandle ("name");
	private static readonly NativeHandle selWidthXHandle = Selector.GetHandle ("width");
	private static readonly NativeHandle selXXHandle = Selector.GetHandle ("x");
	private static readonly NativeHandle selYXHandle = Selector.GetHandle ("y");
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	static readonly NativeHandle class_ptr = Class.GetHandle ("DcvCocoaDisplayHead");
	public override NativeHandle ClassHandle => class_ptr;
	/// <summary>
	/// Plain init supplies no head values; whatever native init sets is what the getters return.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[Export ("init")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public DcvCocoaDisplayHead () : base (NSObjectFlag.Empty)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		if (IsDirectBinding) {
			InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
		} else {
			InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
		}
	}
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected DcvCocoaDisplayHead (NSObjectFlag t)
		: base (t)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// Wraps an existing native head, as the runtime does when one is returned from native code.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Advanced)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	protected internal DcvCocoaDisplayHead (NativeHandle handle)
		: base (handle)
	{
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
	}
	/// <summary>
	/// Sends the seven-part initializer instead of init; for example ("A", true, 0, 0, 1920, 1080,
	/// 96) passes a native string for "A", the byte 1, then the five numbers in order.
	/// </summary>
	[Export ("initWith:isPrimary:x:y:width:height:dpi:")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public DcvCocoaDisplayHead (string name, bool isPrimary, uint x, uint y, uint width, uint height, uint dpi) : base (NSObjectFlag.Empty)
	{
		// A null name throws before any native string is created; an empty name is passed on.
		if (name is null)
			ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (name));
		// Native string for the first argument, owned by this constructor until released below.
		var nsname = CoreFoundation.CFString.CreateNative (name);
		IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		if (IsDirectBinding) {
			// isPrimary travels as the byte 1 or 0; the initializer's return value, not the
			// allocated pointer, becomes Handle, and the selector name is passed along with it.
			InitializeHandle (Messaging.IntPtr_objc_msgSend_NativeHandle_bool_UInt32_UInt32_UInt32_UInt32_UInt32 (this.Handle, selInitWith_IsPrimary_X_Y_Width_Height_Dpi_XHandle, nsname, (byte) (isPrimary ? 1 : 0), x, y, width, height, dpi), selInitWith_IsPrimary_X_Y_Width_Height_Dpi_X);
		} else {
			InitializeHandle (Messaging.IntPtr_objc_msgSendSuper_NativeHandle_bool_UInt32_UInt32_UInt32_UInt32_UInt32 (this.SuperHandle, selInitWith_IsPrimary_X_Y_Width_Height_Dpi_XHandle, nsname, (byte) (isPrimary ? 1 : 0), x, y, width, height, dpi), selInitWith_IsPrimary_X_Y_Width_Height_Dpi_X);
		}
		// Releases this constructor's reference to the string once the handle has been set.
		CoreFoundation.CFString.ReleaseNative (nsname);
	}
	/// <summary>
	/// Each numeric getter returns the native 32-bit unsigned value as is, re-read from the object
	/// on every access.
	/// </summary>
	[Export ("dpi")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Dpi {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selDpiXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selDpiXHandle);
			}
		}
	}
	[Export ("height")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Height {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selHeightXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selHeightXHandle);
			}
		}
	}
	[Export ("isPrimary")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual bool IsPrimary {
		get {
			if (IsDirectBinding) {
				// The native BOOL arrives as a byte; any nonzero value reads as true.
				return Messaging.bool_objc_msgSend (this.Handle, selIsPrimaryXHandle) != 0;
			} else {
				return Messaging.bool_objc_msgSendSuper (this.SuperHandle, selIsPrimaryXHandle) != 0;
			}
		}
	}
	/// <summary>
	/// Converts the native string into a new managed string on every read, giving null when native
	/// returns nil.
	/// </summary>
	[Export ("name", ArgumentSemantic.Copy)]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual string Name {
		get {
			if (IsDirectBinding) {
				return CoreFoundation.CFString.FromHandle (Messaging.NativeHandle_objc_msgSend (this.Handle, selNameXHandle));
			} else {
				return CoreFoundation.CFString.FromHandle (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selNameXHandle));
			}
		}
	}
	[Export ("width")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Width {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selWidthXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selWidthXHandle);
			}
		}
	}
	[Export ("x")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint X {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selXXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selXXHandle);
			}
		}
	}
	[Export ("y")]
	[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
	public virtual uint Y {
		get {
			if (IsDirectBinding) {
				return Messaging.UInt32_objc_msgSend (this.Handle, selYXHandle);
			} else {
				return Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selYXHandle);
			}
		}
	}
}
