using System.ComponentModel;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings
{
	// @interface DcvCocoaConnectionStats : NSObject
	[Register ("DcvCocoaConnectionStats", true)]
	public class DcvCocoaConnectionStats : NSObject {
		static readonly NativeHandle selBytes_receivedXHandle = Selector.GetHandle ("bytes_received");

		// @property (nonatomic) uint64_t bytes_received;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("bytes_received")]
		public virtual ulong Bytes_received {
			get {
				if (IsDirectBinding) {
					return global::ApiDefinitions.Messaging.UInt64_objc_msgSend (this.Handle, selBytes_receivedXHandle);
				} else {
					return global::ApiDefinitions.Messaging.UInt64_objc_msgSendSuper (this.SuperHandle, selBytes_receivedXHandle);
				}
			}
		}

		static readonly NativeHandle selConnectToFirstFrameDurationXHandle = Selector.GetHandle ("connectToFirstFrameDuration");

		// @property (nonatomic) int64_t connectToFirstFrameDuration;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("connectToFirstFrameDuration")]
		public virtual long ConnectToFirstFrameDuration {
			get {
				if (IsDirectBinding) {
					return global::ApiDefinitions.Messaging.Int64_objc_msgSend (this.Handle, selConnectToFirstFrameDurationXHandle);
				} else {
					return global::ApiDefinitions.Messaging.Int64_objc_msgSendSuper (this.SuperHandle, selConnectToFirstFrameDurationXHandle);
				}
			}
		}

		static readonly NativeHandle selFpsXHandle = Selector.GetHandle ("fps");

		// @property (nonatomic) uint32_t fps;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("fps")]
		public virtual uint Fps {
			get {
				if (IsDirectBinding) {
					return global::ApiDefinitions.Messaging.UInt32_objc_msgSend (this.Handle, selFpsXHandle);
				} else {
					return global::ApiDefinitions.Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selFpsXHandle);
				}
			}
		}

		static readonly NativeHandle selLatencyXHandle = Selector.GetHandle ("latency");

		// @property (nonatomic) int64_t latency;
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[Export ("latency")]
		public virtual long Latency {
			get {
				if (IsDirectBinding) {
					return global::ApiDefinitions.Messaging.Int64_objc_msgSend (this.Handle, selLatencyXHandle);
				} else {
					return global::ApiDefinitions.Messaging.Int64_objc_msgSendSuper (this.SuperHandle, selLatencyXHandle);
				}
			}
		}

		public override NativeHandle ClassHandle {
			get {
				return class_ptr;
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly NativeHandle class_ptr =  Class.GetHandle ("DcvCocoaConnectionStats");

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public DcvCocoaConnectionStats () : base (NSObjectFlag.Empty)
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
		protected DcvCocoaConnectionStats (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaConnectionStats (NativeHandle handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == global::ApiDefinitions.Messaging.this_assembly;
		}
	}
}
