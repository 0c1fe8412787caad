/*
 * Generic dialog window controller that ties a window's lifetime to a DialogService registration
 * keyed by the presenter type TPresenter. The DialogService constructor loads the named nib, makes
 * itself the window delegate and sets an accessibility label. Closing deregisters the dialog, and
 * an optional callback can veto the close.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using System;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.macOS;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS
{
    [Register("BaseDialogWindowController")]
    public class BaseDialogWindowController<TPresenter> : NSWindowController, INSWindowDelegate
    {
        private readonly DialogService _popoupService;
        public BaseDialogWindowController(NativeHandle handle) : base(handle)
        {
            
        }

        [Export("initWithCoder:")]
        public BaseDialogWindowController(NSCoder coder) : base(coder)
        {
        }

        public BaseDialogWindowController(DialogService dialogService, string windowNibName) : base(windowNibName)
        {
            _popoupService = dialogService;
            // Becoming the delegate is what routes windowWillClose: and windowShouldClose: to this
            // controller.
            Window.Delegate = this;

            Window.AccessibilityLabel = AutomationIds.DialogWindow;
        }

        [Export("windowWillClose:")]
        public void WindowWillClose(NSNotification notification)
        {
            _popoupService.DeregisterDialog(typeof(TPresenter));
        }

        private Func<bool> WindowShouldCloseCallBack;

        [Export("windowShouldClose:")]
        public bool WindowShouldClose(NSObject sender) => WindowShouldCloseCallBack?.Invoke() ?? true;

        public void SetWindowShouldCloseCallBack(Func<bool> func ) => WindowShouldCloseCallBack = func;
    }
}
