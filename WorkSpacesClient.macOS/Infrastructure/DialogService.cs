/*
 * Shows a presenter's view controller as a dialog. Each call wraps the controller in a new modal
 * or non-modal window controller, and the base service records the window under the presenter
 * type. The window takes the controller as content, sized to the view's frame and titled from the
 * controller. The close callback is installed before the window is shown. A modal dialog runs a
 * modal session on the shared application, while a non-modal one is brought to the front and the
 * call returns at once.
 */
using AppKit;
using Autofac;
using CoreGraphics;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.macOS.Infrastructure;

public class DialogService : BaseDialogService {
    readonly ILifetimeScope _lifetimeScope;
    readonly ISettingsInteractor _settings;


    public DialogService(ILifetimeScope lifetimeScope, ISettingsInteractor settings) : base(lifetimeScope) {
        _lifetimeScope = lifetimeScope;
        _settings = settings;
    }

    protected override void PresentDialogViewController<TPresenter>(object viewController, Func<bool> shouldCloseCallBack, bool showModally, bool shouldHideSystemClose) {
        // The cast throws InvalidCastException if the object is not an NSViewController.
        var controller = (NSViewController)viewController;
        if (showModally) {
            var modalController = new ModalDialogWindowController<TPresenter>(this);

            // The window is registered before it is shown, so the base service can find it while
            // the dialog is up.
            RegisterDialog(typeof(TPresenter), modalController.Window);

            modalController.Window.ContentViewController = controller;
            // The content size comes from the view's current frame, so the view's own size sets
            // the dialog's size.
            modalController.Window.SetContentSize(controller.View.Frame.Size);
            modalController.Window.Title = controller.Title;

            if (shouldHideSystemClose) {
                //Removes the close button on the top of the window
                modalController.Window.StyleMask = NSWindowStyle.Titled;
            }

            modalController.SetWindowShouldCloseCallBack(shouldCloseCallBack);
            // RunModalForWindow does not return until the modal session ends, so this call blocks
            // its caller for the dialog's lifetime.
            NSApplication.SharedApplication.RunModalForWindow(modalController.Window);
        }
        else {
            var dialogController = new DialogWindowController<TPresenter>(this);

            RegisterDialog(typeof(TPresenter), dialogController.Window);

            dialogController.Window.ContentViewController = controller;
            dialogController.Window.SetContentSize(controller.View.Frame.Size);
            dialogController.Window.Title = controller.Title;

            if (shouldHideSystemClose) {
                //Removes the close button on the top of the window
                dialogController.Window.StyleMask = NSWindowStyle.Titled;
            }

            dialogController.SetWindowShouldCloseCallBack(shouldCloseCallBack);
            // Unlike the modal branch, this returns as soon as the window is shown.
            dialogController.Window.MakeKeyAndOrderFront(null);
        }
    }
}
