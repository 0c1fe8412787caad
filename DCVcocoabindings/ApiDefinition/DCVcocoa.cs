using ObjCRuntime;
using Foundation;
using AppKit;
using CoreGraphics;
using CoreFoundation;
using System.Runtime.InteropServices.ObjectiveC;

namespace DCVcocoabindings {
	// @interface DcvCocoaSmartcard : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaSmartcard {
		// -(void)attach;
		[Export ("attach")]
		void Attach ();

		// -(void)detach;
		[Export ("detach")]
		void Detach ();

		// @property (readonly, nonatomic) enum DcvCocoaStreamingStatus smartcardStatus;
		[Export ("smartcardStatus")]
		DcvCocoaStreamingStatus SmartcardStatus { get; }
	}
	// @interface DcvCocoaTimezone : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaTimezone {
		// -(void)setRedirection:(BOOL)enabled;
		[Export ("setRedirection:")]
		void SetRedirection (bool enabled);

		// @property (readonly, nonatomic) BOOL redirectionEnabled;
		[Export ("redirectionEnabled")]
		bool RedirectionEnabled { get; }
	}
	// typedef void (^DcvCocoaWebauthnCompleteRequestHandler)();
    delegate void DcvCocoaWebauthnCompleteRequestHandler();

    // typedef void (^DcvCocoaWebauthnConfirmationHandler)();
    delegate void DcvCocoaWebauthnConfirmationHandler();

    // typedef void (^DcvCocoaWebauthnCredentialSelectionHandler)(int, NSArray<NSString *> *);
    delegate void DcvCocoaWebauthnCredentialSelectionHandler(int arg0, NSArray<NSString> nSStringarray);

    // typedef void (^DcvCocoaWebauthnPinHandler)(int, int);
    delegate void DcvCocoaWebauthnPinHandler(int arg0, int arg1);

    // typedef void (^DcvCocoaWebauthnPinSetupHandler)(int, int, int);
    delegate void DcvCocoaWebauthnPinSetupHandler(int arg0, int arg1, int arg2);

    // typedef void (^DcvCocoaWebauthnTouchHandler)();
    delegate void DcvCocoaWebauthnTouchHandler();

	// @interface DcvCocoaWebauthn : NSObject
	[BaseType (typeof(NSObject))]
	interface DcvCocoaWebauthn {
		// -(void)cancelWebauthnOperation;
		[Export ("cancelWebauthnOperation")]
		void CancelWebauthnOperation ();

		// -(void)confirmWebauthnOperation;
		[Export ("confirmWebauthnOperation")]
		void ConfirmWebauthnOperation ();

		// -(void)registerWebauthnCompleteRequestHandler:(DcvCocoaWebauthnCompleteRequestHandler _Nonnull)handler;
		[Export ("registerWebauthnCompleteRequestHandler:")]
		void RegisterWebauthnCompleteRequestHandler (DcvCocoaWebauthnCompleteRequestHandler handler);

		// -(void)registerWebauthnConfirmationHandler:(DcvCocoaWebauthnConfirmationHandler _Nonnull)handler;
		[Export ("registerWebauthnConfirmationHandler:")]
		void RegisterWebauthnConfirmationHandler (DcvCocoaWebauthnConfirmationHandler handler);

		// -(void)registerWebauthnCredentialSelectionHandler:(DcvCocoaWebauthnCredentialSelectionHandler _Nonnull)handler;
		[Export ("registerWebauthnCredentialSelectionHandler:")]
		void RegisterWebauthnCredentialSelectionHandler (DcvCocoaWebauthnCredentialSelectionHandler handler);

		// -(void)registerWebauthnPinHandler:(DcvCocoaWebauthnPinHandler _Nonnull)handler;
		[Export ("registerWebauthnPinHandler:")]
		void RegisterWebauthnPinHandler (DcvCocoaWebauthnPinHandler handler);

		// -(void)registerWebauthnPinSetupHandler:(DcvCocoaWebauthnPinSetupHandler _Nonnull)handler;
		[Export ("registerWebauthnPinSetupHandler:")]
		void RegisterWebauthnPinSetupHandler (DcvCocoaWebauthnPinSetupHandler handler);

		// -(void)registerWebauthnTouchHandler:(DcvCocoaWebauthnTouchHandler _Nonnull)handler;
		[Export ("registerWebauthnTouchHandler:")]
		void RegisterWebauthnTouchHandler (DcvCocoaWebauthnTouchHandler handler);

		// -(void)setSelectedCredential:(int)index;
		[Export ("setSelectedCredential:")]
		void SetSelectedCredential (int index);

		// -(void)setWebauthnPin:(NSString * _Nonnull)pin;
		[Export ("setWebauthnPin:")]
		void SetWebauthnPin (string pin);
	}
}
