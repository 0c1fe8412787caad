/*
 * Root NSView of the streaming settings dialog, registered with the Objective-C runtime. Both
 * native constructors call an Initialize hook that has an empty body.
 */
using Foundation;
using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.StreamingSettingsUseCase{
	[Register("StreamingSettingsView")]
	public class StreamingSettingsView : NSView {

	    public StreamingSettingsView (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public StreamingSettingsView(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        void Initialize()
        {
        }
    }
}
