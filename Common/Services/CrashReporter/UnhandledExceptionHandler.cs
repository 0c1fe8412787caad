/*
 * Writes one error log entry for an exception, with its handled and terminating flags, the device
 * type, the product version and the region name; a null device or region appears as unknown.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Services.CrashReporter
{
    public static class UnhandledExceptionHandler
    {
        public static void Report(Exception exception, DeviceType deviceType, IDevice device, Region region, bool isHandled, bool isTerminating)
        {
            Log.Error($"Unhandled exception (handled: {isHandled}, terminating: {isTerminating}) on {deviceType} "
                + $"version {device?.ProductVersion ?? "unknown"}, region {region?.Name ?? "unknown"}", exception);
        }
    }
}
