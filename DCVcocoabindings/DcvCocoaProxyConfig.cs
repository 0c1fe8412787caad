/*
 * Wraps a native proxy settings object with read-write properties for host, port, user name,
 * password and proxy type. Each property maps to a getter selector and a matching set-prefixed
 * setter selector. Strings cross as temporary native CFString handles, created before each send
 * and released after it. The port crosses as a 16-bit unsigned integer and the type enum as a
 * 32-bit unsigned integer. The wrapper keeps no managed copies, so every getter returns whatever
 * the native object currently holds.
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
	[Register ("DcvCocoaProxyConfig", true)]
	public unsafe class DcvCocoaProxyConfig : NSObject {
		/// <summary>
		/// Getter and setter selectors come in pairs, one pair per property, and are looked up once
		/// per type.
		/// </summary>
		static readonly IntPtr selHostXHandle = Selector.GetHandle ("host");
		static readonly IntPtr selPasswordXHandle = Selector.GetHandle ("password");
		static readonly IntPtr selPortXHandle = Selector.GetHandle ("port");
		static readonly IntPtr selSetHost_XHandle = Selector.GetHandle ("setHost:");
		static readonly IntPtr selSetPassword_XHandle = Selector.GetHandle ("setPassword:");
		static readonly IntPtr selSetPort_XHandle = Selector.GetHandle ("setPort:");
		static readonly IntPtr selSetType_XHandle = Selector.GetHandle ("setType:");
		static readonly IntPtr selSetUsername_XHandle = Selector.GetHandle ("setUsername:");
		static readonly IntPtr selTypeXHandle = Selector.GetHandle ("type");
		static readonly IntPtr selUsernameXHandle = Selector.GetHandle ("username");
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly IntPtr class_ptr = Class.GetHandle ("DcvCocoaProxyConfig");

		public override NativeHandle ClassHandle { get { return class_ptr; } }

		[Export ("init")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public DcvCocoaProxyConfig () : base (NSObjectFlag.Empty)
		{
			// IsDirectBinding must be set before init is sent, because it decides whether init
			// goes to the object or to its superclass.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected DcvCocoaProxyConfig (NSObjectFlag t) : base (t)
		{
			// Lets a subclass skip the native init so it can run its own initializer.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaProxyConfig (NativeHandle handle) : base (handle)
		{
			// Wraps an existing native proxy configuration from its handle without sending init.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual string Host {
			[Export ("host", ArgumentSemantic.Copy)]
			get {
				if (IsDirectBinding) {
					// Builds a new managed string from the native handle on each read; no value is
					// cached between reads.
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSend (this.Handle, selHostXHandle));
				} else {
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selHostXHandle));
				}
			}
			[Export ("setHost:", ArgumentSemantic.Copy)]
			set {
				// The host setter rejects null before creating a native string. The Password and
				// Username setters below have no such check.
				if (value == null)
					throw new ArgumentNullException (nameof (value));
				var nsvalue = CFString.CreateNative (value);
				if (IsDirectBinding) {
					Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetHost_XHandle, nsvalue);
				} else {
					Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetHost_XHandle, nsvalue);
				}
                // The temporary native string is released after the setter message returns.
                CFString.ReleaseNative (nsvalue);
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual string Password {
			[Export ("password", ArgumentSemantic.Copy)]
			get {
				if (IsDirectBinding) {
					// Read back from the native object on each access, like Host.
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSend (this.Handle, selPasswordXHandle));
				} else {
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selPasswordXHandle));
				}
			}
			[Export ("setPassword:", ArgumentSemantic.Copy)]
			set {
				// The value is converted without a null check, unlike the Host setter.
				var nsvalue = CFString.CreateNative (value);
				if (IsDirectBinding) {
					Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetPassword_XHandle, nsvalue);
				} else {
					Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetPassword_XHandle, nsvalue);
				}
                CFString.ReleaseNative (nsvalue);
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual ushort Port {
			[Export ("port")]
			get {
				if (IsDirectBinding) {
					// The port is returned as a 16-bit unsigned value with no conversion, so it
					// always falls in the range 0 to 65535.
					return Messaging.UInt16_objc_msgSend (this.Handle, selPortXHandle);
				} else {
					return Messaging.UInt16_objc_msgSendSuper (this.SuperHandle, selPortXHandle);
				}
			}
			[Export ("setPort:")]
			set {
				if (IsDirectBinding) {
					// No conversion is needed here: the ushort value is passed straight through as
					// a 16-bit argument.
					Messaging.void_objc_msgSend_UInt16 (this.Handle, selSetPort_XHandle, value);
				} else {
					Messaging.void_objc_msgSendSuper_UInt16 (this.SuperHandle, selSetPort_XHandle, value);
				}
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual DcvCocoaProxyType Type {
			[Export ("type", ArgumentSemantic.Assign)]
			get {
				if (IsDirectBinding) {
					// The native 32-bit value is cast to DcvCocoaProxyType without a range check.
					return (DcvCocoaProxyType) Messaging.UInt32_objc_msgSend (this.Handle, selTypeXHandle);
				} else {
					return (DcvCocoaProxyType) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selTypeXHandle);
				}
			}
			[Export ("setType:", ArgumentSemantic.Assign)]
			set {
				if (IsDirectBinding) {
					// The enum is sent as its 32-bit unsigned value, so a value outside the
					// defined members is passed through unchanged.
					Messaging.void_objc_msgSend_UInt32 (this.Handle, selSetType_XHandle, (uint) value);
				} else {
					Messaging.void_objc_msgSendSuper_UInt32 (this.SuperHandle, selSetType_XHandle, (uint) value);
				}
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual string Username {
			[Export ("username", ArgumentSemantic.Copy)]
			get {
				if (IsDirectBinding) {
					// Each read builds a managed string from the native handle, the same way Host
					// and Password do.
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSend (this.Handle, selUsernameXHandle));
				} else {
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selUsernameXHandle));
				}
			}
			[Export ("setUsername:", ArgumentSemantic.Copy)]
			set {
				// Like Password, the user name is converted without a null check. The native
				// string lives only until ReleaseNative below.
				var nsvalue = CFString.CreateNative (value);
				if (IsDirectBinding) {
					Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetUsername_XHandle, nsvalue);
				} else {
					Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetUsername_XHandle, nsvalue);
				}
                CFString.ReleaseNative (nsvalue);
			}
		}
	}
}
