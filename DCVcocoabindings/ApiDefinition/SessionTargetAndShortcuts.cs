using System;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using AppKit;
using Metal;
using Network;

using NativeHandle = System.IntPtr;

namespace DCVcocoabindings {
	// @interface DcvCocoaRect : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaRect {
		// @property (assign, nonatomic) int x;
		[Export ("x")]
		// @property (assign, nonatomic) int x;
		int X { get; set; }

		// @property (assign, nonatomic) int y;
		[Export ("y")]
		// @property (assign, nonatomic) int y;
		int Y { get; set; }

		// @property (assign, nonatomic) uint width;
		[Export ("width")]
		// @property (assign, nonatomic) uint width;
		uint Width { get; set; }

		// @property (assign, nonatomic) uint height;
		[Export ("height")]
		// @property (assign, nonatomic) uint height;
		uint Height { get; set; }
	}

	// @interface DcvCocoaSessionTarget : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaSessionTarget {
		// @property (strong, nonatomic) NSString * authToken;
		[Export ("authToken", ArgumentSemantic.Strong)]
		// @property (strong, nonatomic) NSString * authToken;
		string AuthToken { get; set; }

		// @property (strong, nonatomic) NSString * sessionId;
		[Export ("sessionId", ArgumentSemantic.Strong)]
		// @property (strong, nonatomic) NSString * sessionId;
		string SessionId { get; set; }

		// -(instancetype _Nonnull)initWith:(NSString * _Nonnull)sessionId authToken:(NSString * _Nonnull)authToken;
		[Export ("initWith:authToken:")]
		NativeHandle Constructor (string sessionId, string authToken);
	}

	// @interface DcvCocoaShorcutKeyItem : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaShorcutKeyItem {
		// @property (strong, nonatomic) NSString * keyName;
		[Export ("keyName", ArgumentSemantic.Strong)]
		// @property (strong, nonatomic) NSString * keyName;
		string KeyName { get; set; }

		// @property (nonatomic) DcvCocoaShortcutKeyboardLocation location;
		[Export ("location", ArgumentSemantic.Assign)]
		// @property (nonatomic) DcvCocoaShortcutKeyboardLocation location;
		DcvCocoaShortcutKeyboardLocation Location { get; set; }

		// -(instancetype _Nonnull)initWith:(NSString * _Nonnull)name location:(DcvCocoaShortcutKeyboardLocation)location;
		[Export ("initWith:location:")]
		NativeHandle Constructor (string name, DcvCocoaShortcutKeyboardLocation location);
	}

	// @interface DcvCocoaShortcut : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaShortcut {
		// -(instancetype _Nonnull)initWith:(NSArray<DcvCocoaShorcutKeyItem *> * _Nonnull)keys;
		[Export ("initWith:")]
		NativeHandle Constructor (DcvCocoaShorcutKeyItem[] keys);

		// @property (strong, nonatomic) NSArray<DcvCocoaShorcutKeyItem *> * _Nonnull keys;
		[Export ("keys", ArgumentSemantic.Strong)]
		// @property (strong, nonatomic) NSArray<DcvCocoaShorcutKeyItem *> * _Nonnull keys;
		DcvCocoaShorcutKeyItem[] Keys { get; set; }
	}
}
