/*
 * Declares the view class registered with the Objective-C runtime as HighlanderHomerunView; both
 * native constructors call Initialize, and Initialize has an empty body.
 */
using Foundation;
using AppKit;
using ObjCRuntime;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.HighlanderHomerunUseCase
{
    [Register("HighlanderHomerunView")]
    public class HighlanderHomerunView : NSView
    {
        public HighlanderHomerunView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public HighlanderHomerunView(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        
        private void Initialize()
        {
        }

    }
}
