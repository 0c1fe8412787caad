/*
 * Opens dialogs from the Autofac lifetime scope and tracks them by presenter type, so at most one
 * dialog per presenter type is open. ShowDialog resolves presenter and view, wires each to the
 * other, records the presenter, and passes the view to the platform subclass to present. The
 * subclass records the window through RegisterDialog; DeregisterDialog drops both records and
 * disposes the presenter. CloseAllDialogs closes every recorded window and deregisters it.
 */
using Autofac;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Infrastructure
{
    public abstract class BaseDialogService : IDialogService
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly Dictionary<Type, IDialogWindow> _windows = new Dictionary<Type, IDialogWindow>();
        private readonly Dictionary<Type, PresenterBase> _presenters = new Dictionary<Type, PresenterBase>();

        protected BaseDialogService(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }

        public void ShowDialog<TViewController, TPresenter, TPresenterInput, TPresenterOutput>(
            bool isCancelable = true, Action<TViewController, TPresenter> onCreateCallback = null, bool isLong = false)
            where TViewController : class, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase
        {
            // A second request while a dialog of this type is open is logged and dropped, callback
            // included.
            if (_presenters.ContainsKey(typeof(TPresenter)))
            {
                Log.Info("Dialog of {0} is already open", typeof(TPresenter).Name);
                return;
            }

            var presenter = _lifetimeScope.Resolve<TPresenter>();
            var viewController = _lifetimeScope.Resolve<TViewController>();
            // Called through dynamic, so SetPresenter and WindowShouldClose bind at run time, and
            // a view lacking them throws a RuntimeBinderException when the call is reached.
            dynamic view = viewController;
            view.SetPresenter((TPresenterInput)presenter);
            presenter.SetInput(viewController);
            // Recorded before the callback and presentation, so a nested request for the same type
            // made during them is refused.
            _presenters[typeof(TPresenter)] = presenter;
            Log.Info("Showing dialog of {0}", typeof(TPresenter).Name);

            onCreateCallback?.Invoke(viewController, presenter);

            // A dialog that is not long is shown modally, and one that is not cancelable asks the
            // subclass to hide the system close button.
            PresentDialogViewController<TPresenter>(viewController, () => view.WindowShouldClose(), !isLong, !isCancelable);
        }

        protected abstract void PresentDialogViewController<TPresenter>(object viewController, Func<bool> shouldCloseCallBack,
            bool showModally, bool shouldHideSystemClose);

        protected void RegisterDialog(Type presenterType, IDialogWindow window)
        {
            _windows[presenterType] = window;
        }

        public void DeregisterDialog(Type presenterType)
        {
            _windows.Remove(presenterType);
            // Dispose on a generic presenter also unsubscribes its view from language change
            // events.
            if (_presenters.Remove(presenterType, out var presenter))
            {
                presenter.Dispose();
            }
        }

        public void CloseAllDialogs()
        {
            // Copied with ToList first because DeregisterDialog removes entries from _windows
            // inside the loop.
            foreach (var (presenterType, window) in _windows.ToList())
            {
                window.CloseWindow();
                DeregisterDialog(presenterType);
            }
        }
    }
}
