// The enums of the DCV binding: only the values the client and the DCV stand-in use.
namespace DCVcocoabindings {
	/// <summary>
	/// Every enum here is uint-backed and crosses to native code as a bare number, so each value
	/// must equal the native one.
	/// </summary>
	public enum DcvCocoaClientStatus : uint {
		Disconnected = 0,
		Streaming = 1,
	}

	public enum DcvCocoaCommandKeyMode : uint {
		Forwarding = 0,
		Modifier = 1,
	}

	public enum DcvCocoaOptionKeyMode : uint {
		Forwarding = 0,
		Modifier = 1,
	}

	public enum DcvCocoaConnectionErrorCode : uint {
		Unknown = 0,
		AuthenticationError = 1,
		ConnectionCreationFailed = 2,
		ConnectionFailed = 3,
		ConnectionLimitReached = 4,
		ConnectionTimeout = 5,
		QuicUnsupported = 6,
	}

	public enum DcvCocoaDisconnectionReason : uint {
		UserDisconnected = 0,
		Logoff = 1,
		IdleTimeout = 2,
		NetworkIssue = 3,
		ExceedMaxConcurrentConnections = 4,
	}

	public enum DcvCocoaLogLevel : uint {
		Trace = 0,
		Debug = 1,
		Information = 2,
		Warning = 3,
		Error = 4,
	}

	public enum DcvCocoaProxyType : uint {
		None = 0,
		System = 1,
		Manual = 2,
	}

	public enum DcvCocoaScaling : uint {
		None = 0,
		Unscaled = 1,
		GpuScaling = 2,
	}

	public enum DcvCocoaShortcutKeyboardLocation : uint {
		Standard = 0,
	}

	public enum DcvCocoaStreamingStatus : uint {
		NotStarted = 0,
		Started = 1,
		Streaming = 2,
		StreamingActive = 3,
		Stopping = 4,
	}

	// The client sets Quic/Tcp and its fallback compares QuicUdp/WebSocket: the same transports.
	public enum DcvCocoaTransportSelection : uint {
		Quic = 0,
		/// <summary>
		/// QuicUdp and WebSocket are aliases with equal values, so a value set as Quic compares
		/// equal to QuicUdp; ToString on such a value may print either name.
		/// </summary>
		QuicUdp = Quic,
		Tcp = 1,
		WebSocket = Tcp,
	}

	public enum DcvCocoaTransportType : uint {
		WEBSOCKET = 0,
		WEBTRANSPORT = 1,
	}

	public enum DcvCocoaWebauthnTouchRequestType : uint {
		DeviceSelection = 0,
		Verification = 1,
		Finish = 2,
	}

	/// <summary>
	/// An enum without members still holds any number received from native code, but only as a bare
	/// value with no name.
	/// </summary>
	public enum DcvCocoaCustomChannelStatus : uint {
	}

	public enum DcvCocoaFilestorageItemType : uint {
	}

	public enum DcvCocoaLogAccessMode : uint {
	}

	public enum DcvCocoaLogRotationInterval : uint {
	}

	public enum DcvCocoaLogRotationSuffix : uint {
	}

	public enum DcvCocoaNetworkStatus : uint {
	}

	public enum DcvCocoaStreamingMode : uint {
	}
}
