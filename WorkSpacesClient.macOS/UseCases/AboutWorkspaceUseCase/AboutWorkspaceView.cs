/*
 * A registered view class that backs the about dialog's nib, built on BaseDialogView; both
 * native-side constructors run an empty Initialize.
 */
using WorkSpacesClient.macOS.Infrastructure;
using Foundation;

namespace WorkSpacesClient.macOS.UseCases.AboutWorkspaceUseCase
{
    /// <summary>
    /// Register exposes the class to the Objective-C runtime under this name, so the nib can create
    /// it.
    /// </summary>
    [Register("AboutWorkspaceView")]
    public class AboutWorkspaceView : BaseDialogView
    {
        public AboutWorkspaceView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AboutWorkspaceView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Initialize private fields int the View
        /// </summary>
        private void Initialize()
        {
        }
    }
}
