using ObjCRuntime;
using Foundation;

namespace DCVcocoabindings {
	// @interface DcvCocoaInfo : NSObject
	[BaseType (typeof(NSObject))]
	unsafe public partial interface DcvCocoaInfo {
		// @property (readonly, nonatomic, strong, nullable) NSString * serverExtensionData;
		[NullAllowed, Export ("serverExtensionData")]
		string ServerExtensionData {
			// Getter only, matching the readonly native property; may return null.
			get;
		}

		// @property (readonly, nonatomic, strong, nullable) DcvCocoaConnectionStats * statistics;
		[NullAllowed, Export ("statistics")]
		DcvCocoaConnectionStats Statistics {
			// May be null; check it before reading connection statistics.
			get;
		}

		// @property (readonly, assign, nonatomic) enum DcvCocoaTransportType transportType;
		[Export ("transportType")]
		DcvCocoaTransportType TransportType {
			get;
		}
	}
}
