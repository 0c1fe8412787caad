/*
 * Wraps a native endpoint object that holds a target host string and a transport type. Both are
 * set by the one public constructor and read back through read-only properties. The constructor
 * sends the host as a temporary native string and the enum as a 32-bit unsigned integer with
 * initWith:transportType:, and the getters reverse those conversions on each read.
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
	[Register ("DcvCocoaProbeEndpoint", true)]
	public unsafe class DcvCocoaProbeEndpoint : NSObject {
		/// <summary>
		/// Cached once per type and shared by all instances; the init selector is used only by the
		/// public constructor.
		/// </summary>
		static readonly IntPtr selInitWith_TransportType_XHandle = Selector.GetHandle ("initWith:transportType:");
		static readonly IntPtr selTargetHostXHandle = Selector.GetHandle ("targetHost");
		static readonly IntPtr selTransportTypeXHandle = Selector.GetHandle ("transportType");
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly IntPtr class_ptr = Class.GetHandle ("DcvCocoaProbeEndpoint");

		public override NativeHandle ClassHandle { get { return class_ptr; } }

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected DcvCocoaProbeEndpoint (NSObjectFlag t) : base (t)
		{
			// Lets a subclass skip the native initializer so it can run its own.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected internal DcvCocoaProbeEndpoint (NativeHandle handle) : base (handle)
		{
			// Wraps an existing native endpoint from its handle without calling
			// initWith:transportType:.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		[Export ("initWith:transportType:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[DesignatedInitializer]
		public DcvCocoaProbeEndpoint (string targetHost, DcvCocoaTransportType transportType) : base (NSObjectFlag.Empty)
		{
			// A null host throws before the native string is created, so no cleanup is needed on
			// that path.
			if (targetHost == null)
				throw new ArgumentNullException (nameof (targetHost));
			var nstargetHost = CFString.CreateNative (targetHost);
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
			if (IsDirectBinding) {
				// The enum is passed as a uint, and the object returned by the native initializer
				// becomes this wrapper's handle.
				InitializeHandle (Messaging.IntPtr_objc_msgSend_NativeHandle_UInt32 (this.Handle, selInitWith_TransportType_XHandle, nstargetHost, (uint) transportType), "initWith:transportType:");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper_NativeHandle_UInt32 (this.SuperHandle, selInitWith_TransportType_XHandle, nstargetHost, (uint) transportType), "initWith:transportType:");
			}
            // The temporary native host string is released once the initializer send has returned.
            CFString.ReleaseNative (nstargetHost);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual string TargetHost {
			[Export ("targetHost", ArgumentSemantic.Copy)]
			get {
				if (IsDirectBinding) {
					// Each read asks the native object again and builds a managed string from the
					// returned handle; nothing is cached on the managed side.
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSend (this.Handle, selTargetHostXHandle));
				} else {
					return CFString.FromHandle (Messaging.NativeHandle_objc_msgSendSuper (this.SuperHandle, selTargetHostXHandle));
				}
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual DcvCocoaTransportType TransportType {
			[Export ("transportType")]
			get {
				if (IsDirectBinding) {
					// Read as a 32-bit unsigned integer and cast back to the enum, mirroring the
					// uint conversion in the constructor.
					return (DcvCocoaTransportType) Messaging.UInt32_objc_msgSend (this.Handle, selTransportTypeXHandle);
				} else {
					return (DcvCocoaTransportType) Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, selTransportTypeXHandle);
				}
			}
		}
	}
}
