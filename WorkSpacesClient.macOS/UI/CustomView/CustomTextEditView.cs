/*
 * An NSTextField subclass built from a nib that routes key equivalents through the shared
 * PerformKeyEquivalent extension.
 */
using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UI.CustomView
{
    [Register("CustomTextEditView")]
    public class CustomTextEditView : NSTextField
    {
        public CustomTextEditView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public CustomTextEditView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        
        /// <summary>
        /// The base handler is passed in as a delegate; without this override the field would use
        /// only the stock NSTextField handling.
        /// </summary>
        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            return this.PerformKeyEquivalent(theEvent, base.PerformKeyEquivalent);
        }
    }
}
