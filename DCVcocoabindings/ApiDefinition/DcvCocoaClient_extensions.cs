/*
 * Declares the managed binding for a native Objective-C client class, from which the binding
 * generator produces a C# proxy that forwards each member to the selector named in its Export
 * attribute. Construction maps to a ten-argument init selector. Authentication and connection
 * report results through handler delegates rather than return values. Read-only properties expose
 * feature objects such as audio, display and keyboard, and a few settable properties adjust
 * configuration.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings;

/// <summary>
/// The generated class derives from NSObject, so its lifetime follows Objective-C reference
/// counting rather than plain managed ownership.
/// </summary>
[BaseType (typeof (NSObject))]
interface DcvCocoaClient {
	/// <summary>
	/// The colon-separated selector pieces must match the ten parameters in count and order.
	/// NullAllowed lets the proxy, URL path, ALPN and certificate-store arguments pass null, which
	/// reaches native code as nil.
	/// </summary>
	[Export ("init:host:webPort:quicPort:transportSelection:proxy:webUrlPath:alpnVersions:certificateStore:logQuicStatsPeriodMs:")]
	NativeHandle Constructor (string name, string host, ushort webPort, ushort quicPort,
	DcvCocoaTransportSelection transportSelection, [NullAllowed] DcvCocoaProxyConfig proxy,
	[NullAllowed] string webUrlPath, [NullAllowed] string alpnVersions,
	[NullAllowed] string certificateStore, nuint logQuicStatsPeriodMs);

	[Export ("authenticateAsync:completionHandler:")]
	void AuthenticateAsync (DcvCocoaCredentials creds, DcvCocoaAuthCompletionHandler completionHandler);

	/// <summary>
	/// Only the disconnection handler may be null; the completion handler is required.
	/// </summary>
	[Export ("connectAsync:extensionData:metadata:disconnectionHandler:completionHandler:")]
	void ConnectAsync (DcvCocoaSessionTarget sessionTarget, [NullAllowed] string extensionData,
	[NullAllowed] NSDictionary metadata, [NullAllowed] DcvCocoaDisconnectionHandler disconnectionHandler,
	DcvCocoaCompletionHandler completionHandler);

	[Export ("disconnect")]
	void Disconnect ();

	[Export ("registerIdleWarningHandler:")]
	void RegisterIdleWarningHandler (DcvCocoaIdleWarningNotificationHandler handler);

	[Export ("resetIdleTimeout")]
	void ResetIdleTimeout ();

	/// <summary>
	/// The @ prefix lets the C# keyword namespace serve as a parameter name.
	/// </summary>
	[Export ("sendCustomChannelMessage:name:message:")]
	bool SendCustomChannelMessage (string @namespace, string name, NSData message);

	[Export ("alpnVersions", ArgumentSemantic.Strong)]
	string AlpnVersions { get; }

	[Export ("audio", ArgumentSemantic.Strong)]
	DcvCocoaAudio Audio { get; }

	/// <summary>
	/// NullAllowed here covers both the getter and the setter.
	/// </summary>
	[NullAllowed, Export ("certificateStore", ArgumentSemantic.Strong)]
	string CertificateStore { get; set; }

	[NullAllowed, Export ("customChannels", ArgumentSemantic.Strong)]
	DcvCocoaCustomChannel[] CustomChannels { get; set; }

	[Export ("display", ArgumentSemantic.Strong)]
	DcvCocoaDisplay Display { get; }

	[Export ("enableTimezoneRedirection")]
	bool EnableTimezoneRedirection { get; set; }

	[NullAllowed, Export ("extensionData", ArgumentSemantic.Strong)]
	string ExtensionData { get; set; }

	[Export ("filestorage", ArgumentSemantic.Strong)]
	DcvCocoaFilestorage Filestorage { get; }

	[Export ("host", ArgumentSemantic.Strong)]
	string Host { get; }

	[Export ("info", ArgumentSemantic.Strong)]
	DcvCocoaInfo Info { get; }

	[Export ("keyboard", ArgumentSemantic.Strong)]
	DcvCocoaKeyboard Keyboard { get; }

	/// <summary>
	/// nuint maps to the platform's native-width unsigned integer.
	/// </summary>
	[Export ("logQuicStatsPeriodMs")]
	nuint LogQuicStatsPeriodMs { get; set; }

	[Export ("networkStatus")]
	DcvCocoaNetworkStatus NetworkStatus { get; }

	[Export ("pointer", ArgumentSemantic.Strong)]
	DcvCocoaPointer Pointer { get; }

	[Export ("printer", ArgumentSemantic.Strong)]
	DcvCocoaPrinter Printer { get; }

	[Export ("proxy", ArgumentSemantic.Strong)]
	DcvCocoaProxyConfig Proxy { get; }

	[Export ("quicPort")]
	ushort QuicPort { get; set; }

	[Export ("smartcard", ArgumentSemantic.Strong)]
	DcvCocoaSmartcard Smartcard { get; }

	[Export ("status")]
	DcvCocoaClientStatus Status { get; }

	[Export ("timezone", ArgumentSemantic.Strong)]
	DcvCocoaTimezone Timezone { get; }

	/// <summary>
	/// Assign semantics suits this enum value, which is stored without being retained.
	/// </summary>
	[Export ("transportSelection", ArgumentSemantic.Assign)]
	DcvCocoaTransportSelection TransportSelection { get; }

	[Export ("webPort")]
	ushort WebPort { get; }

	[Export ("webUrlPath", ArgumentSemantic.Strong)]
	string WebUrlPath { get; }

	[Export ("webauthn", ArgumentSemantic.Strong)]
	DcvCocoaWebauthn Webauthn { get; }

	[Export ("webcam", ArgumentSemantic.Strong)]
	DcvCocoaWebcam Webcam { get; }
}
