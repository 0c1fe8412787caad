/*
 * Declares an empty AppKit view registered with the Objective-C runtime under its class name, so a
 * nib can create it through either native constructor; no setup runs.
 */
using AppKit;
using WorkSpacesClient.macOS.Infrastructure;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    [Register("WorkspaceInfoView")]
    public class WorkspaceInfoView : NSView
    {
        #region constructors

        public WorkspaceInfoView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public WorkspaceInfoView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion
    }
}
