/*
 * Base for screen controllers bound to a presenter. The router injects the presenter through
 * SetPresenter and calls OnNavigating before showing the view. When the view appears,
 * ViewWillAppear runs the OnNavigateTo hook if navigation was flagged, and ViewDidAppear starts
 * the presenter's use case once per controller instance. Disposal drops the presenter reference
 * through OnDispose.
 */
using AppKit;
using Foundation;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.Infrastructure;

public class BaseViewController<TPresenterInput> : NSViewController where TPresenterInput : class, IPresenterInputBase {
    protected TPresenterInput Presenter;
    private bool shouldCallBeginUsecase = true;
    public BaseViewController(ObjCRuntime.NativeHandle handle) : base(handle) {
    }

    [Foundation.Export("initWithCoder:")]
    public BaseViewController(NSCoder coder) : base(coder) {
    }

    public BaseViewController(string v, NSBundle mainBundle) : base(v, mainBundle) {
    }

    public virtual void SetPresenter(TPresenterInput input) {
        Presenter = input;
    }

    /// <summary>
    /// Set by OnNavigating and cleared after ViewDidAppear, so OnNavigateTo runs only for
    /// appearances that come from navigation.
    /// </summary>
    bool _onNavigating = false;

    public virtual void OnNavigating() {
        _onNavigating = true;
    }

    public virtual void OnNavigateTo() {

    }

    public override void ViewWillAppear() {
        base.ViewWillAppear();
        if (_onNavigating) {
            OnNavigateTo();
        }
    }

    public override async void ViewDidAppear() {
        base.ViewDidAppear();
        try {
            if (shouldCallBeginUsecase) {
                if (Presenter is not null) {
                    // Cleared before the await, so a second appearance during the await does not
                    // start the use case again; if Presenter is still null, the flag stays set and
                    // a later appearance tries again.
                    shouldCallBeginUsecase = false;
                    // ConfigureAwait(true) resumes on the UI context, so the finally block runs
                    // there.
                    await Presenter.BeginUseCase().ConfigureAwait(true);
                }
            }
        }
        catch (Exception err) {
            Log.Error($"Fatal Error caught in {GetType()} - BeginUseCase of Presenter {GetType()} . {err}");
            // The exception is logged with the controller type and rethrown from this async void
            // method.
            throw;
        }
        finally {
            // Runs only after BeginUseCase completes or fails, so _onNavigating stays true while
            // it is pending.
            _onNavigating = false;
        }
    }

    public virtual bool WindowShouldClose() => true;

    public virtual void OnDispose() {
        if (Presenter is not null) {
            Presenter = null;
        }
    }

    #region IDisposable Support

    private bool disposedValue = false;

    /// <summary>
    /// OnDispose runs at most once and only for explicit disposal; base disposal runs on every
    /// call.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (!disposedValue) {
            if (disposing) {
                OnDispose();
            }
            disposedValue = true;
        }
        base.Dispose(disposing);
    }

    #endregion
}
