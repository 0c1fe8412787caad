/*
 * Objective-C-registered view for the certificate-picking dialog, built on BaseDialogView. Both
 * native construction paths, from a handle and from a nib decoder, run the same Initialize hook,
 * which has an empty body.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase
{
    [Register("PickCertView")]
    public class PickCertView : BaseDialogView
    {
        public PickCertView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Exported as initWithCoder: so the Objective-C runtime can create this view while
        /// decoding a nib.
        /// </summary>
        [Export("initWithCoder:")]
        public PickCertView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
