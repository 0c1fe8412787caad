using System;
using System.ComponentModel;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings
{
	// @interface DcvCocoaCredentials : NSObject
	[Register ("DcvCocoaCredentials", true)]
	public class DcvCocoaCredentials : NSObject {
		static readonly NativeHandle selPasswordXHandle = Selector.GetHandle ("password");
		static readonly NativeHandle selSetPassword_XHandle = Selector.GetHandle ("setPassword:");

		// @property (copy, nonatomic) NSString * _Nonnull password;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("password", ArgumentSemantic.Retain)]
		public virtual string Password {
			get {
				if (IsDirectBinding) {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selPasswordXHandle));
				} else {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selPasswordXHandle));
				}
			}
			set {
				if (value == null)
					throw new ArgumentNullException ("value");
				var value_ = CFString.CreateNative (value);
				if (IsDirectBinding) {
					global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetPassword_XHandle, value_);
				} else {
					global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetPassword_XHandle, value_);
				}
				CFString.ReleaseNative (value_);
			}
		}

		static readonly NativeHandle selSetUsername_XHandle = Selector.GetHandle ("setUsername:");
		static readonly NativeHandle selUsernameXHandle = Selector.GetHandle ("username");

		// @property (copy, nonatomic) NSString * _Nonnull username;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("username", ArgumentSemantic.Retain)]
		public virtual string Username {
			get {
				if (IsDirectBinding) {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selUsernameXHandle));
				} else {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selUsernameXHandle));
				}
			}
			set {
				if (value == null)
					throw new ArgumentNullException ("value");
				var value_ = CFString.CreateNative (value);
				if (IsDirectBinding) {
					global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetUsername_XHandle, value_);
				} else {
					global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetUsername_XHandle, value_);
				}
				CFString.ReleaseNative (value_);
			}
		}

		public override NativeHandle ClassHandle {
			get {
				return class_ptr;
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly NativeHandle class_ptr =  Class.GetHandle ("DcvCocoaCredentials");

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public DcvCocoaCredentials () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
			if (IsDirectBinding) {
				InitializeHandle (global::ApiDefinitions.Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (global::ApiDefinitions.Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected DcvCocoaCredentials (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaCredentials (NativeHandle handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}
	}
}
