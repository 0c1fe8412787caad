using System;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace UpsparkleNet
{
	// @interface SUAppcast : NSObject
	[BaseType (typeof (NSObject), Name = "SUAppcast")]
	public partial interface SUAppcast {
		// @property (readonly, copy, nonatomic) NSArray<SUAppcastItem *> * _Nonnull items;
		[Export ("items", ArgumentSemantic.Copy)]
		NSObject[] Items { get; }

		// @property (copy, nonatomic) NSDictionary * _Nullable httpHeaders;
		[Export ("httpHeaders", ArgumentSemantic.Copy)]
		NSDictionary HttpHeaders { get; set; }

		// @property (copy, nonatomic) NSString * _Nullable userAgentString;
		[Export ("userAgentString")]
		string UserAgentString { get; set; }

		// -(void)fetchAppcastFromURL:(NSURL * _Nonnull)url completionBlock:(void (^ _Nonnull)(NSError * _Nullable))completionBlock;
		[Export ("fetchAppcastFromURL:completionBlock:")]
		unsafe void FetchAppcastFromURL (NSUrl url, [BlockProxy (typeof (ObjCRuntime.Trampolines.NIDActionArity1V0))] Action<NSError> err);

		// @property (readonly, copy, nonatomic) SUAppcast * _Nonnull copyWithoutDeltaUpdates __attribute__((ns_returns_retained));
		[Export ("copyWithoutDeltaUpdates")]
		SUAppcast CopyWithoutDeltaUpdates { [return: Release] get; }
	}
}
