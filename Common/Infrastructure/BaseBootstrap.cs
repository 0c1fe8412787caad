/*
 * Builds the Autofac container once, in the constructor: core registrations from this assembly
 * come first, then the platform subclass adds its own in InitializeContainer. Autofac lets the
 * last registration of a service win, so subclass entries replace core ones. InitializeContainer
 * runs from the base constructor, before the subclass constructor body, so subclass fields set
 * there are still unassigned.
 */
using Autofac;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.Infrastructure
{
    public abstract class BaseBootstrap
    {
        // Core classes are registered by role: presenters per use, services (by name suffix) once per container.
        private static readonly string[] ServiceSuffixes =
            { "Interactor", "Gateway", "Manager", "Service", "Worker", "Tracker", "Cache", "Migrator", "Event" };

        protected IContainer _container;

        protected BaseBootstrap()
        {
            var builder = new ContainerBuilder();
            RegisterCoreServices(builder);
            InitializeContainer(builder);
            _container = builder.Build();
        }

        protected abstract void InitializeContainer(ContainerBuilder builder);

        private static void RegisterCoreServices(ContainerBuilder builder)
        {
            var core = typeof(BaseBootstrap).Assembly;
            // Presenters keep Autofac's default lifetime, giving a new instance on each resolve.
            builder.RegisterAssemblyTypes(core)
                .Where(t => t.IsAssignableTo<PresenterBase>())
                .AsSelf()
                .AsImplementedInterfaces();
            // Matching uses the class name alone, so, for example, InSessionMetricTracker,
            // StateManager and FocusEvent become single instances shared by everything that
            // resolves them.
            builder.RegisterAssemblyTypes(core)
                .Where(t => ServiceSuffixes.Any(t.Name.EndsWith))
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();
            // This later registration makes StartupPresenter one instance when resolved as itself;
            // its interfaces still map to the per-resolve registration above.
            builder.RegisterType<StartupPresenter>().SingleInstance();
            // Its name ends in none of the suffixes, so it is registered here.
            builder.RegisterType<Protocol.ProtocolMetricsCalculator>().As<Protocol.IProtocolMetricsCalculator>().SingleInstance();
            // Overrides the presenter scan so MenuPresenter is one shared instance as itself and
            // as IMenuPresenterInput.
            builder.RegisterType<MenuPresenter>().AsSelf().As<IMenuPresenterInput>().SingleInstance();
        }
    }
}
