/*
 * NSWindow subclass registered with the Objective-C runtime so nibs can instantiate it. Both
 * native constructors call a shared Initialize hook whose body is empty.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient;
using WorkSpacesClient.macOS;

namespace WorkSpacesClient.macOS
{
    [Register("BaseWindow")]
    public class BaseWindow : NSWindow
    {
        public BaseWindow(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BaseWindow(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
