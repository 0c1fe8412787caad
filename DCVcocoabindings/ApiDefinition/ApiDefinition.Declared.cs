// Binding-generator input for the DCV classes that the other definitions name but do not declare (their generated classes are beside Trampolines.cs or in stubs/DcvSdk).
using Foundation;

namespace DCVcocoabindings {
	/// <summary>
	/// These are declared without members. They exist so other definitions can use these types as
	/// parameters and results.
	/// </summary>
	[BaseType (typeof (NSObject))]
	public interface DcvCocoaAudio {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaConnectionStats {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaCredentials {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaCustomChannel {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaDisplay {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaDisplayHead {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaPrinter {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaProbeEndpoint {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaProxyConfig {
	}

	[BaseType (typeof (NSObject))]
	public interface DcvCocoaWebcam {
	}
}
