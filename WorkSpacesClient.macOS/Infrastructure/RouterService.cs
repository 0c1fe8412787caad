/*
 * Performs screen navigation. Each call disposes the current presenter and resolves a new
 * presenter and view controller from the Autofac scope. It then links the two in both directions,
 * records the presenter as current, and runs an optional configure callback. Finally it flags the
 * controller as navigating and hands it to the window manager for display.
 */
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.InSession;

namespace WorkSpacesClient.macOS.Infrastructure;

public class RouterService {
    readonly ILifetimeScope _lifetimeScope;
    readonly IMacOsWindowManager _windowManager;
    PresenterBase _currentPresenterBase;

    public RouterService(ILifetimeScope lifetimeScope, IMacOsWindowManager windowManager) {
        _lifetimeScope = lifetimeScope;
        _windowManager = windowManager;
    }

    public void NavigateTo<TViewController, TPresenter, TPresenterInput, TPresenterOutput>()
        where TViewController : BaseViewController<TPresenterInput>, TPresenterOutput
        where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
        where TPresenterInput : class, IPresenterInputBase
        where TPresenterOutput : class, IPresenterOutputBase {
        // Both overloads share one path; this one passes no configure callback.
        InternalNavigateToAsync<TViewController, TPresenter, TPresenterInput, TPresenterOutput>(null);
    }

    public void NavigateTo<TViewController, TPresenter, TPresenterInput, TPresenterOutput>(Action<TViewController, TPresenter> configure)
        where TViewController : BaseViewController<TPresenterInput>, TPresenterOutput
        where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
        where TPresenterInput : class, IPresenterInputBase
        where TPresenterOutput : class, IPresenterOutputBase {
        InternalNavigateToAsync<TViewController, TPresenter, TPresenterInput, TPresenterOutput>(configure);
    }

    private void InternalNavigateToAsync<TViewController, TPresenter, TPresenterInput, TPresenterOutput>(Action<TViewController, TPresenter> action)
    where TViewController : BaseViewController<TPresenterInput>, TPresenterOutput
    where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
    where TPresenterInput : class, IPresenterInputBase
    where TPresenterOutput : class, IPresenterOutputBase {
        // Only the previous presenter is disposed here; whatever happens to the previous view
        // controller is up to the window manager.
        _currentPresenterBase?.Dispose();
        var presenter = _lifetimeScope.Resolve<TPresenter>();
        var viewController = _lifetimeScope.Resolve<TViewController>();
        // Both directions are linked before configure runs, so the callback receives a connected
        // pair.
        viewController.SetPresenter(presenter);
        presenter.SetInput(viewController);
        Log.Info($"Navigating to Use Case {presenter.GetType()}");
        _currentPresenterBase = presenter;

        // Runs before OnNavigating and presentation, so any state it sets is in place when the
        // view first appears.
        action?.Invoke(viewController, presenter);

        // Must precede presentation, because ViewWillAppear checks this flag to decide whether to
        // call OnNavigateTo.
        viewController.OnNavigating();

        _windowManager.PresentPreSessionViewController(viewController);
    }
}
