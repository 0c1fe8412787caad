using CoreGraphics;
using ObjCRuntime;
using Foundation;

namespace DCVcocoabindings {
	// @interface DcvCocoaKeyboard : NSObject
	[BaseType (typeof(NSObject))]
	unsafe partial interface DcvCocoaKeyboard {
		// -(BOOL)registerShortcut:(DcvCocoaShortcut * _Nonnull)shortcut :(void (^ _Nonnull)(void))handler;
		[Export ("registerShortcut::")]
		bool RegisterShortcut (DcvCocoaShortcut shortcut, DcvCocoaKeyboardShortcutEventHandler handler);

		// -(void)sendSAS;
		[Export ("sendSAS")]
		void SendSAS ();

		// -(void)setCommandKeyMode:(enum DcvCocoaCommandKeyMode)mode;
		[Export ("setCommandKeyMode:")]
		void SetCommandKeyMode (DcvCocoaCommandKeyMode mode);

		// -(void)setOptionKeyMode:(enum DcvCocoaOptionKeyMode)mode;
		[Export ("setOptionKeyMode:")]
		void SetOptionKeyMode (DcvCocoaOptionKeyMode mode);

		// -(void)triggerShortcut:(DcvCocoaShortcut * _Nonnull)shortcut;
		[Export ("triggerShortcut:")]
		void TriggerShortcut (DcvCocoaShortcut shortcut);

		// -(BOOL)unregisterShortcut:(DcvCocoaShortcut * _Nonnull)shortcut;
		[Export ("unregisterShortcut:")]
		bool UnregisterShortcut (DcvCocoaShortcut shortcut);
	}
}
