/*
 * The session window class, registered with the Objective-C runtime for nib loading. Its
 * constructors and AwakeFromNib only pass through to BaseWindow and add no behaviour of their own.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.InSession.InSessionWC
{
    [Register ("InSessionWindow")]
    public class InSessionWindow : BaseWindow
    {
        public InSessionWindow (NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public InSessionWindow (NSCoder coder) : base (coder)
        {
        }

        public override void AwakeFromNib()
        {            
            base.AwakeFromNib();
        }
    }
}
