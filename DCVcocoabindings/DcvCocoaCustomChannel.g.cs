using System.ComponentModel;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings
{
	// @interface DcvCocoaCustomChannel : NSObject
	[Register ("DcvCocoaCustomChannel", true)]
	public unsafe class DcvCocoaCustomChannel : NSObject {
		static readonly NativeHandle selMessageHandlerXHandle = Selector.GetHandle ("messageHandler");
		static readonly NativeHandle selSetMessageHandler_XHandle = Selector.GetHandle ("setMessageHandler:");

		// @property (copy, nonatomic) DcvCocoaCustomChannelMessageHandler * _Nonnull messageHandler;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("messageHandler", ArgumentSemantic.Copy)]
		public virtual DcvCocoaCustomChannelMessageHandler MessageHandler {
			[return: DelegateProxy (typeof (Trampolines.SDDcvCocoaCustomChannelMessageHandler))]
			get {
				NativeHandle tmpReturn;
				if (IsDirectBinding) {
					tmpReturn = global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selMessageHandlerXHandle);
				} else {
					tmpReturn = global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selMessageHandlerXHandle);
				}
				return Trampolines.NIDDcvCocoaCustomChannelMessageHandler.Create (tmpReturn);
			}
			[param: BlockProxy (typeof (Trampolines.NIDDcvCocoaCustomChannelMessageHandler))]
			set  {
				if (value is null) { ObjCRuntime.ThrowHelper.ThrowArgumentNullException(nameof(value)); }
					var block0 = Trampolines.SDDcvCocoaCustomChannelMessageHandler.CreateBlock (value);
				try {
					var value_handle = (BlockLiteral*) &block0;
					if (IsDirectBinding) {
						global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetMessageHandler_XHandle, (NativeHandle) value_handle);
					} else {
						global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetMessageHandler_XHandle, (NativeHandle) value_handle);
					}
				} finally {
					block0.Dispose ();
				}
			}
		}

		static readonly NativeHandle selNameXHandle = Selector.GetHandle ("name");
		static readonly NativeHandle selSetName_XHandle = Selector.GetHandle ("setName:");

		// @property (copy, nonatomic) NSString * name;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("name", ArgumentSemantic.Retain)]
		public virtual string Name {
			get {
				if (IsDirectBinding) {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selNameXHandle));
				} else {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selNameXHandle));
				}
			}
			set {
				var value_ = CFString.CreateNative (value);
				if (IsDirectBinding) {
					global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetName_XHandle, value_);
				} else {
					global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetName_XHandle, value_);
				}
				CFString.ReleaseNative (value_);
			}
		}

		static readonly NativeHandle selNamespaceXHandle = Selector.GetHandle ("namespace");
		static readonly NativeHandle selSetNamespace_XHandle = Selector.GetHandle ("setNamespace:");

		// @property (copy, nonatomic) NSString * namespace;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("namespace", ArgumentSemantic.Retain)]
		public virtual string Namespace {
			get {
				if (IsDirectBinding) {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selNamespaceXHandle));
				} else {
					return CFString.FromHandle (global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selNamespaceXHandle));
				}
			}
			set {
				var value_ = CFString.CreateNative (value);
				if (IsDirectBinding) {
					global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetNamespace_XHandle, value_);
				} else {
					global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetNamespace_XHandle, value_);
				}
				CFString.ReleaseNative (value_);
			}
		}

		static readonly NativeHandle selStatusHandlerXHandle = Selector.GetHandle ("statusHandler");
		static readonly NativeHandle selSetStatusHandler_XHandle = Selector.GetHandle ("setStatusHandler:");

		// @property (copy, nonatomic) DcvCocoaCustomChannelStatusHandler _Nullable statusHandler;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("statusHandler", ArgumentSemantic.Copy)]
		public virtual DcvCocoaCustomChannelStatusHandler StatusHandler {
			[return: DelegateProxy (typeof (Trampolines.SDDcvCocoaCustomChannelStatusHandler))]
			get {
				NativeHandle tmpReturn;
				if (IsDirectBinding) {
					tmpReturn = global::ApiDefinitions.Messaging.NativeHandle_objc_msgSend (this.Handle, selStatusHandlerXHandle);
				} else {
					tmpReturn = global::ApiDefinitions.Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selStatusHandlerXHandle);
				}
				return Trampolines.NIDDcvCocoaCustomChannelStatusHandler.Create (tmpReturn);
			}
			[param: BlockProxy (typeof (Trampolines.NIDDcvCocoaCustomChannelStatusHandler))]
			set  {
				var block0 = Trampolines.SDDcvCocoaCustomChannelStatusHandler.CreateNullableBlock (value);
				try {
					BlockLiteral *value_handle = value == null ? null : (BlockLiteral *)&block0;
					if (IsDirectBinding) {
						global::ApiDefinitions.Messaging.void_objc_msgSend_NativeHandle (this.Handle, selSetStatusHandler_XHandle, (NativeHandle) value_handle);
					} else {
						global::ApiDefinitions.Messaging.void_objc_msgSendSuper_NativeHandle (this.SuperHandle, selSetStatusHandler_XHandle, (NativeHandle) value_handle);
					}
				} finally {
					block0.Dispose ();
				}
			}
		}

		public override NativeHandle ClassHandle {
			get {
				return class_ptr;
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly NativeHandle class_ptr =  Class.GetHandle ("DcvCocoaCustomChannel");

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public DcvCocoaCustomChannel () : base (NSObjectFlag.Empty)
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
		protected DcvCocoaCustomChannel (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaCustomChannel (NativeHandle handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}
	}
}
