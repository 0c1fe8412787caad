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
        }

        public abstract Task BeginUseCase();
    }
}
