/*
 * Exposes a native Objective-C audio object to managed code, with a microphone switch, a playback
 * volume and read-only playback and recording statuses. Each accessor sends the matching
 * Objective-C message through the ApiDefinitions.Messaging entry points, using selector handles
 * cached once per process. Every constructor sets IsDirectBinding, and every member then checks
 * it: a plain instance messages its own handle, while an instance of a managed subclass messages
 * the superclass instead.
 */
using AVFoundation;
using AudioToolbox;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using System.ComponentModel;

namespace DCVcocoabindings
{
	/// <summary>
	/// The registered name must match the string given to Class.GetHandle below, since both refer
	/// to the same Objective-C class.
	/// </summary>
	[Register("DcvCocoaAudio", true)]
	public class DcvCocoaAudio : NSObject
	{
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selMicrophoneX = "microphone";
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selPlaybackStatusX = "playbackStatus";
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selPlaybackVolumeX = "playbackVolume";
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selRecordingStatusX = "recordingStatus";
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selSetMicrophone_X = "setMicrophone:";
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		const string selSetPlaybackVolume_X = "setPlaybackVolume:";

		/// <summary>
		/// Selector handles are resolved once when the type initializes, so accessors do no
		/// per-call lookup; each string matches its constant above.
		/// </summary>
		static readonly NativeHandle selMicrophoneXHandle = Selector.GetHandle("microphone");
		static readonly NativeHandle selPlaybackStatusXHandle = Selector.GetHandle("playbackStatus");
		static readonly NativeHandle selPlaybackVolumeXHandle = Selector.GetHandle("playbackVolume");
		static readonly NativeHandle selRecordingStatusXHandle = Selector.GetHandle("recordingStatus");
		static readonly NativeHandle selSetMicrophone_XHandle = Selector.GetHandle("setMicrophone:");
		static readonly NativeHandle selSetPlaybackVolume_XHandle = Selector.GetHandle("setPlaybackVolume:");
		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		static readonly NativeHandle class_ptr = Class.GetHandle("DcvCocoaAudio");

		public override NativeHandle ClassHandle { get { return class_ptr; } }


		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Export("init")]
		public DcvCocoaAudio(): base(NSObjectFlag.Empty)
		{
			// True only when the runtime type lives in the binding assembly itself; a subclass
			// from another assembly gets false, so calls use objc_msgSendSuper and reach the
			// native implementation rather than re-dispatching into the subclass's own exported
			// overrides.
			IsDirectBinding = GetType().Assembly == ApiDefinitions.Messaging.this_assembly;
			if (IsDirectBinding)
			{
				// The base constructor with NSObjectFlag.Empty creates no native object, so the
				// object returned by sending init becomes this instance's handle.
				InitializeHandle(ApiDefinitions.Messaging.IntPtr_objc_msgSend(this.Handle, Selector.GetHandle("init")), "init");
			}
			else
			{
				InitializeHandle(ApiDefinitions.Messaging.IntPtr_objc_msgSendSuper(this.SuperHandle, Selector.GetHandle("init")), "init");
			}
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected DcvCocoaAudio(NSObjectFlag t) : base(t)
		{
			IsDirectBinding = GetType().Assembly == ApiDefinitions.Messaging.this_assembly;
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal
		DcvCocoaAudio(
			NativeHandle handle
		) : base(handle)
		{
			IsDirectBinding = GetType().Assembly == ApiDefinitions.Messaging.this_assembly;
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual bool Microphone
		{
			[Export("microphone")]
			get
			{
				byte ret;
				if (IsDirectBinding)
				{
					// The native BOOL arrives as a byte.
					ret = ApiDefinitions.Messaging.bool_objc_msgSend(this.Handle, selMicrophoneXHandle);
				}
				else
				{
					ret = ApiDefinitions.Messaging.bool_objc_msgSendSuper(this.SuperHandle, selMicrophoneXHandle);
				}
				// Any nonzero byte counts as true, so a returned 1 or 255 both give true.
				return ret != 0;
			}

			[Export("setMicrophone:")]
			set
			{
				if (IsDirectBinding)
				{
					// The managed bool is narrowed to the native BOOL byte: true sends 1, false
					// sends 0.
					ApiDefinitions.Messaging.void_objc_msgSend_bool(this.Handle, selSetMicrophone_XHandle, value ? (byte)1 : (byte)0);
				}
				else
				{
					ApiDefinitions.Messaging.void_objc_msgSendSuper_bool(this.SuperHandle, selSetMicrophone_XHandle, value ? (byte)1 : (byte)0);
				}
			}
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual DcvCocoaStreamingStatus PlaybackStatus
		{
			[Export("playbackStatus")]
			get
			{
				if (IsDirectBinding)
				{
					// The native 32-bit result is cast straight to the enum, and C# does not check
					// the cast, so a value with no named member passes through unchanged.
					return (DcvCocoaStreamingStatus)ApiDefinitions.Messaging.UInt32_objc_msgSend(this.Handle, selPlaybackStatusXHandle);
				}
				else
				{
					return (DcvCocoaStreamingStatus)ApiDefinitions.Messaging.UInt32_objc_msgSendSuper(this.SuperHandle, selPlaybackStatusXHandle);
				}
			}
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual double PlaybackVolume
		{
			[Export("playbackVolume")]
			get
			{
				if (IsDirectBinding)
				{
					return ApiDefinitions.Messaging.Double_objc_msgSend(this.Handle, selPlaybackVolumeXHandle);
				}
				else
				{
					return ApiDefinitions.Messaging.Double_objc_msgSendSuper(this.SuperHandle, selPlaybackVolumeXHandle);
				}
			}

			[Export("setPlaybackVolume:")]
			set
			{
				if (IsDirectBinding)
				{
					// The value is passed as a double with no clamping or range check on this
					// side.
					ApiDefinitions.Messaging.void_objc_msgSend_Double(this.Handle, selSetPlaybackVolume_XHandle, value);
				}
				else
				{
					ApiDefinitions.Messaging.void_objc_msgSendSuper_Double(this.SuperHandle, selSetPlaybackVolume_XHandle, value);
				}
			}
		}

		[BindingImpl(BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public virtual DcvCocoaStreamingStatus RecordingStatus
		{
			[Export("recordingStatus")]
			get
			{
				if (IsDirectBinding)
				{
					// Read the same way as PlaybackStatus, with no setter, so recording status can
					// only be read here.
					return (DcvCocoaStreamingStatus)ApiDefinitions.Messaging.UInt32_objc_msgSend(this.Handle, selRecordingStatusXHandle);
				}
				else
				{
					return (DcvCocoaStreamingStatus)ApiDefinitions.Messaging.UInt32_objc_msgSendSuper(this.SuperHandle, selRecordingStatusXHandle);
				}
			}
		}
	}
}
