/*
 * Sets up the updater's dependency container on top of BaseBootstrap, and GetContainer exposes the
 * container the base class keeps.
 */
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.ExternalSettingsUseCase;
using WorkSpacesClient.macOS.Updater.Infrastructure;
using WorkSpacesClient.macOS.UseCases.ExternalSettingsUseCase;

namespace WorkSpacesClient.macOS.Updater;

public class MacOSUpdaterBootstrap: BaseBootstrap
{
    public MacOSUpdaterBootstrap() { }

    public IContainer GetContainer() => _container;
    protected override void InitializeContainer(ContainerBuilder builder)
    {
        // One shared device instance serves every IDevice request. The gateway uses Autofac's
        // default lifetime, which gives a new instance on each resolve.
        builder.RegisterType<macOSUpdaterDevice>()
                .As<IDevice>()
                .SingleInstance();

        builder.RegisterType<MacExternalSettingsGateway>()
                .As<IExternalSettingsGateway>();
    }
}
