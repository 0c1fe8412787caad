using System;
using ObjCRuntime;
using Foundation;
using AppKit;
using CoreGraphics;
using CoreFoundation;
namespace DCVcocoabindings
{
	// @interface DcvCocoaDisplayLayout : NSObject
	[BaseType(typeof(NSObject))]
	public partial interface DcvCocoaDisplayLayout
	{
		// -(instancetype _Nonnull)initWith:(DcvCocoaDisplayHead * _Nonnull * _Nonnull)heads;
		[Export("initWith:")]
		IntPtr Constructor(DcvCocoaDisplayHead[] heads);

		// @property (nonatomic, strong) NSArray<DcvCocoaDisplayHead *> * _Nonnull heads;
		[Export("heads", ArgumentSemantic.Strong)]
		DcvCocoaDisplayHead[] Heads { get; }

		// @property (assign, nonatomic) CGSize virtualSize;
		[Export("virtualSize")]
		CGSize VirtualSize { get; }
	}

	// @interface DcvCocoaDisplayMapping : NSObject
	[BaseType(typeof(NSObject))]
	[DisableDefaultCtor]
	public partial interface DcvCocoaDisplayMapping
	{
		// -(instancetype _Nonnull)initWith:(NSView * _Nonnull)view headIndex:(unsigned int)headIndex __attribute__((objc_designated_initializer));
		[Export("initWith:headIndex:")]
		[DesignatedInitializer]
		IntPtr Constructor(NSView view, uint headIndex);

		// @property (nonatomic, strong) NSView * _Nonnull view;
		[Export("view", ArgumentSemantic.Strong)]
		NSView View { get; }

		// @property (assign, nonatomic) unsigned int headIndex;
		[Export("headIndex")]
		uint HeadIndex { get; }
	}

	// @interface DcvCocoaFilestorage : NSObject
	[BaseType(typeof(NSObject))]
	interface DcvCocoaFilestorage
	{
		// -(void)createFolder:(NSString * _Nonnull)path handler:(DcvCocoaCreateFolderCompletionHandler _Nonnull)handler;
		[Export("createFolder:handler:")]
		unsafe void CreateFolder(string path, DcvCocoaCreateFolderCompletionHandler handler);

		// -(void)deleteFile:(DcvCocoaFilestorageItem * _Nonnull)item handler:(DcvCocoaDeleteFileCompletionHandler _Nonnull)handler;
		[Export("deleteFile:handler:")]
		unsafe void DeleteFile(DcvCocoaFilestorageItem item, DcvCocoaDeleteFileCompletionHandler handler);

		// -(void)downloadFile:(DcvCocoaFilestorageItem * _Nonnull)item completionHandler:(DcvCocoaDownloadFileCompletionHandler _Nonnull)completionHandler progressHandler:(DcvCocoaDownloadFileProgressHandler _Nonnull)progressHandler;
		[Export("downloadFile:completionHandler:progressHandler:")]
		unsafe void DownloadFile(DcvCocoaFilestorageItem item, DcvCocoaDownloadFileCompletionHandler completionHandler, DcvCocoaDownloadFileProgressHandler progressHandler);

		// -(void)listFolder:(NSString * _Nonnull)path handler:(DcvCocoaListFolderCompletionHandler _Nonnull)handler;
		[Export("listFolder:handler:")]
		unsafe void ListFolder([NullAllowed] string path, DcvCocoaListFolderCompletionHandler handler);

		// -(void)moveFile:(DcvCocoaFilestorageItem * _Nonnull)item path:(NSString * _Nonnull)path handler:(DcvCocoaMoveFileCompletionHandler _Nonnull)handler;
		[Export("moveFile:path:handler:")]
		unsafe void MoveFile(DcvCocoaFilestorageItem item, [NullAllowed] string path, DcvCocoaMoveFileCompletionHandler handler);

		// -(void)uploadFiles:(NSArray<NSString *> * _Nonnull)files path:(NSString * _Nonnull)path completionHandler:(DcvCocoaUploadFileCompletionHandler _Nonnull)completionHandler progressHandler:(DcvCocoaUploadFileProgressHandler _Nonnull)progressHandler;
		[Export("uploadFiles:path:completionHandler:progressHandler:")]
		unsafe void UploadFiles(string[] files, [NullAllowed] string path, DcvCocoaUploadFileCompletionHandler completionHandler, DcvCocoaUploadFileProgressHandler progressHandler);

		// @property (readonly, assign, nonatomic) DcvCocoaStreamingStatus downloadStatus;
		[Export("downloadStatus")]
		DcvCocoaStreamingStatus DownloadStatus { get; }

		// @property (readonly, assign, nonatomic) DcvCocoaStreamingStatus status;
		[Export("status")]
		DcvCocoaStreamingStatus Status { get; }

		// @property (readonly, assign, nonatomic) DcvCocoaStreamingStatus uploadStatus;
		[Export("uploadStatus")]
		DcvCocoaStreamingStatus UploadStatus { get; }
	}
}
