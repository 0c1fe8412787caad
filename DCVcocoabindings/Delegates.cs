// The block types of the DCV binding, with the shapes Trampolines.cs and the client give them.
using Foundation;

namespace DCVcocoabindings {
	/// <summary>
	/// These parameter orders fix the CreateBlock pointer types: each object, string or array
	/// parameter becomes one native handle in this order, so a change here must be mirrored there.
	/// </summary>
	public delegate void DcvCocoaAuthCompletionHandler (NSError error, NSObject[] result);
	public delegate void DcvCocoaCompletionHandler (NSError error);
	public delegate void DcvCocoaCreateFolderCompletionHandler (NSError error);
	public delegate void DcvCocoaDeleteFileCompletionHandler (NSError error);
	public delegate void DcvCocoaDiscardFileCompletionHandler (NSError error);
	public delegate void DcvCocoaDownloadFileCompletionHandler (NSError error);
	public delegate void DcvCocoaMoveFileCompletionHandler (NSError error);
	public delegate void DcvCocoaUploadFileCompletionHandler (NSError error);
	/// <summary>
	/// Reports progress as done out of total, both unsigned 64-bit values passed by value.
	/// </summary>
	public delegate void DcvCocoaDownloadFileProgressHandler (ulong done, ulong total);
	public delegate void DcvCocoaRetrieveFileProgressHandler (ulong done, ulong total);
	public delegate void DcvCocoaUploadFileProgressHandler (ulong done, ulong total);
	/// <summary>
	/// Unlike the other completion handlers, this one takes the error as its second parameter.
	/// </summary>
	public delegate void DcvCocoaRetrieveFileCompletionHandler (string path, NSError error);
	public delegate void DcvCocoaListFolderCompletionHandler (NSError error, DcvCocoaFilestorageItem[] items);
	public delegate void DcvCocoaFilePrintedHandler (string resourceId);
	public delegate void DcvCocoaCustomChannelMessageHandler (NSData message);
	public delegate void DcvCocoaCustomChannelStatusHandler (DcvCocoaCustomChannelStatus status);
	public delegate void DcvCocoaDisconnectionHandler (DcvCocoaDisconnectionReason reason);
	public delegate void DcvCocoaIdleWarningNotificationHandler (NSDate disconnectTime);
	/// <summary>
	/// Takes no arguments, so the native block receives only its own pointer.
	/// </summary>
	public delegate void DcvCocoaKeyboardShortcutEventHandler ();
	public delegate void DcvCocoaLayoutReceivedHandler (DcvCocoaDisplayLayout layout);
	public delegate void DcvCocoaLoggingHandler (string domain, NSDate date, DcvCocoaLogLevel level, string message);
	/// <summary>
	/// Receives only the endpoints that were reachable, as one array.
	/// </summary>
	public delegate void DcvCocoaProbeCompletionHandler (DcvCocoaProbeEndpoint[] reachable);
}
