/*
 * Starts the Cocoa application and installs a process-wide handler that reports any unhandled
 * exception. The handler relies on a bootstrap that other code assigns through the write-only
 * static property and, when one is set, adds the device and current region to the crash report.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using AppKit;
using Autofac;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Services.CrashReporter;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using System;

namespace WorkSpacesClient.macOS
{
    static class MainClass
    {
        public static macOSBootstrap Bootstrap { private get; set; }

        static void Main(string[] args)
        {
            NSApplication.Init();
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            NSApplication.Main(args);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            IDevice device = null;
            Region region = null;
            if (Bootstrap != null)
            {
                // Failures while resolving are swallowed so that a broken container still lets the
                // report go out, with null in place of whatever could not be obtained.
                try
                {
                    device = Bootstrap.GetContainer().Resolve<IDevice>();
                    region = Bootstrap.GetContainer().Resolve<ISettingsInteractor>().GetCurrentRegion();
                }
                catch { }
            }

            UnhandledExceptionHandler.Report(e.ExceptionObject as Exception, DeviceType.WorkSpacesSingularityMacOS, device, region, false, true);
        }
    }
}
