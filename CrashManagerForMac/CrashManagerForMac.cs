/*
 * Declares Xamarin binding definitions for a native crash-reporting API: a class of static
 * metadata calls and an error enum. The binding generator turns the attributed interface into a C#
 * class whose static methods send the exported Objective-C selectors.
 */
using CoreText;
using Foundation;
using ObjCRuntime;
using AppKit;
using CoreFoundation;
using CoreGraphics;

namespace CrashManager
{
	// @interface MDCrashMetadata : NSObject
	[BaseType (typeof(NSObject))]
	interface MDCrashMetadata {
		/// <summary>
		/// The returned NSError may be null, since NullAllowed lets the native side return nil.
		/// Custom and session metadata each have their own add, remove and clear calls.
		/// </summary>
		[Static, Export ("addCustomMetadata:forKey:")]
		[return: NullAllowed]
		NSError AddCustomMetadata (string value, string key);

		[Static, Export ("addSessionMetadata:forKey:")]
		[return: NullAllowed]
		NSError AddSessionMetadata (string value, string key);

		[Static, Export ("clearCustomMetadata")]
		void ClearCustomMetadata ();

		[Static, Export ("clearSessionMetadata")]
		void ClearSessionMetadata ();

		[Static, Export ("removeCustomMetadata:")]
		[return: NullAllowed]
		NSError RemoveCustomMetadata (string key);

		[Static, Export ("removeSessionMetadata:")]
		[return: NullAllowed]
		NSError RemoveSessionMetadata (string key);
	}

    // @enum MDCrashManagerError
    [Native]
    public enum MDCrashManagerError : int
    {
        /// <summary>
        /// Values start at zero and rise by one, so ErrorInvalidReport is 2 and
        /// MetadataCountExceeded is 10.
        /// </summary>
        ErrorUnknown = 0,

        ErrorOperatingSystem,

        ErrorInvalidReport,

        ErrorResouceBusy,

        ErrorAuthenticationFailure,

        ErrorClientError,

        ErrorServerFailure,

        ErrorUnexpectedServerResponse,

        NetworkError,

        InvalidMetadata,

        MetadataCountExceeded
    }
}
