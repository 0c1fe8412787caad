using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings {
	// @interface DcvCocoaPointer : NSObject
	[BaseType (typeof (NSObject), Name = "DcvCocoaPointer")]
	interface DcvCocoaPointer {
		// -(void)setControlClickAsRightClick:(BOOL)value;
		[Export ("setControlClickAsRightClick:")]
		void SetControlClickAsRightClick (bool value);

		// @property BOOL prefersRelativePosition;
		[Export ("prefersRelativePosition")]
		bool PrefersRelativePosition { get; set; }

		// @property (readonly, nonatomic) BOOL relativePositionActive;
		[Export ("relativePositionActive")]
		bool RelativePositionActive { get; }

		// @property (readonly, nonatomic) BOOL supportsRelativePosition;
		[Export ("supportsRelativePosition")]
		bool SupportsRelativePosition { get; }
	}
}
