using System.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.Tracker
{
    public static class LoginTimeTracker
    {
        // The user sees the desktop: log how long it took since the application started.
        public static void Stop()
        {
            var elapsed = DateTime.Now - Process.GetCurrentProcess().StartTime;
            Log.Info("Login time to first streamed frame: {0} ms", (long)elapsed.TotalMilliseconds);
        }
    }

    public class ConnectAttemptTracker
    {
    }
}
