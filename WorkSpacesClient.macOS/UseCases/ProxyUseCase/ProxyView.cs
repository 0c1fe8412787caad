using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.ProxyUseCase
{
    /// <summary>
    /// Interface files locate this class by this registered name, so changing it breaks loading.
    /// </summary>
    [Register ("ProxyView")]
    public class ProxyView: BaseDialogView
    {
        public ProxyView(NativeHandle handle) : base(handle)
        {
            // Note: this .ctor should not contain any initialization logic.
            Initialize();
        }

        /// <summary>
        /// Runs when the view is unarchived from an interface file.
        /// </summary>
        [Export ("initWithCoder:")]
        public ProxyView(NSCoder coder) : base(coder)
        {
            // Note: this .ctor should not contain any initialization logic.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
