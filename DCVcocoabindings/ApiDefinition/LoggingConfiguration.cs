using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings {
	// @interface DcvCocoaLoggingConfiguration : NSObject
	[BaseType (typeof (NSObject), Name = "DcvCocoaLoggingConfiguration")]
	interface DcvCocoaLoggingConfiguration {
		// @property DcvCocoaLogAccessMode accessMode;
		[Export ("accessMode", ArgumentSemantic.UnsafeUnretained)]
		DcvCocoaLogAccessMode AccessMode { get; set; }

		// @property (copy, nonatomic) NSString * _Nonnull basename;
		[Export ("basename", ArgumentSemantic.Strong)]
		string Basename { get; set; }

		// @property (copy, nonatomic) NSString * _Nonnull directory;
		[Export ("directory", ArgumentSemantic.Strong)]
		string Directory { get; set; }

		// @property DcvCocoaLogLevel level;
		[Export ("level", ArgumentSemantic.UnsafeUnretained)]
		DcvCocoaLogLevel Level { get; set; }

		// @property NSUInteger maxRotations;
		[Export ("maxRotations")]
		ulong MaxRotations { get; set; }

		// @property NSUInteger maxSize;
		[Export ("maxSize")]
		ulong MaxSize { get; set; }

		// @property BOOL rotateAtStartup;
		[Export ("rotateAtStartup")]
		bool RotateAtStartup { get; set; }

		// @property DcvCocoaLogRotationInterval rotationInterval;
		[Export ("rotationInterval", ArgumentSemantic.UnsafeUnretained)]
		DcvCocoaLogRotationInterval RotationInterval { get; set; }

		// @property DcvCocoaLogRotationSuffix rotationSuffix;
		[Export ("rotationSuffix", ArgumentSemantic.UnsafeUnretained)]
		DcvCocoaLogRotationSuffix RotationSuffix { get; set; }
	}
}
