/*
 * Runs the updater daemon once: a child scope of the bootstrap container registers the
 * configuration as a singleton and the updater, logging is set up in the resolved device's log
 * folder, and the update workflow is awaited before the scope is disposed.
 */
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.Updater.Configuration;

namespace WorkSpacesClient.macOS.Updater;

public static class Program
{
    public static async Task Main()
    {
        var bootstrap = new MacOSUpdaterBootstrap();
        using var scope = bootstrap.GetContainer().BeginLifetimeScope(builder =>
        {
            builder.RegisterType<MacOSUpdaterConfiguration>().SingleInstance();
            builder.RegisterType<ClientAutoUpdater>();
        });

        Log.SetUp(LogLevel.DEBUG, scope.Resolve<IDevice>().LogFolder);
        Log.Info("{0} started", Constants.MAC_UPDATER_SERVICE_LOG_NAME);

        await scope.Resolve<ClientAutoUpdater>().RunUpdateWorkFlow();

        Log.Info("{0} stopped", Constants.MAC_UPDATER_SERVICE_LOG_NAME);
    }
}
