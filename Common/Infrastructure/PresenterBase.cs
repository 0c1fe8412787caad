/*
 * Defines the presenter bases: a disposal flag, and a generic layer that keeps its view and
 * subscribes that view to LocalizationManager's static language event when it listens for one.
 * Output stays null until SetInput runs; BaseDialogService calls it right after resolving
 * presenter and view. Dispose removes the subscription before marking the presenter disposed.
 */
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface IPresenterInputBase
    {
        Task BeginUseCase();
    }

    public interface IPresenterOutputBase
    {
    }

    public abstract class PresenterBase : IDisposable
    {
        protected bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            IsDisposed = true;
        }
    }

    public abstract class PresenterBase<TPresenterOutput> : PresenterBase
        where TPresenterOutput : class, IPresenterOutputBase
    {
        protected TPresenterOutput Output { get; private set; }

        public void SetInput(TPresenterOutput output)
        {
            Output = output;
            // The static event holds a reference to the listener, so until Dispose the view stays
            // reachable and keeps getting language changes.
            if (output is ILanguageChangedListener listener)
            {
                LocalizationManager.CurrentLanguageChanged += listener.LanguageChanged;
            }
        }

        public override void Dispose()
        {
            if (Output is ILanguageChangedListener listener)
            {
                LocalizationManager.CurrentLanguageChanged -= listener.LanguageChanged;
            }
            base.Dispose();
        }

        public abstract Task BeginUseCase();
    }
}
