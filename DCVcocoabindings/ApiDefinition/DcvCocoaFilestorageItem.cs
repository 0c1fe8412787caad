using ObjCRuntime;
using Foundation;

namespace DCVcocoabindings {
	// @interface DcvCocoaFilestorageItem : NSObject
	[BaseType (typeof(NSObject))]
	unsafe public partial interface DcvCocoaFilestorageItem {
		// -(instancetype _Nonnull)initWith:(enum DcvCocoaFilestorageItemType)itemType :path:(NSString * _Nonnull)path :mimeType:(NSString * _Nullable)mimeType :timestamp:(NSDate * _Nullable)timestamp :size:(uint64_t)size;
		[Export ("initWith:path:mimeType:timestamp:size:")]
		[DesignatedInitializer]
		NativeHandle Constructor (DcvCocoaFilestorageItemType itemType, string path, [NullAllowed] string mimeType, [NullAllowed] NSDate timestamp, ulong size);

		// @property (assign, nonatomic, readonly) enum DcvCocoaFilestorageItemType itemType;
		[Export ("itemType", ArgumentSemantic.Assign)]
		DcvCocoaFilestorageItemType ItemType {
			get;
		}

		// @property (nonatomic, readonly, strong, nullable) NSString * mimeType;
		[NullAllowed, Export ("mimeType", ArgumentSemantic.Retain)]
		string MimeType {
			// Null when the item was created without a MIME type, which the initializer allows.
			get;
		}

		// @property (nonatomic, readonly, strong) NSString * _Nonnull path;
		[Export ("path", ArgumentSemantic.Retain)]
		string Path {
			get;
		}

		// @property (nonatomic, readonly) uint64_t size;
		[Export ("size")]
		ulong Size {
			// Native uint64_t maps to ulong, so sizes above long.MaxValue stay unsigned.
			get;
		}

		// @property (nonatomic, readonly, strong, nullable) NSDate * timestamp;
		[NullAllowed, Export ("timestamp", ArgumentSemantic.Retain)]
		NSDate Timestamp {
			// May be null, since the initializer accepts a null timestamp.
			get;
		}
	}
}
