using WorkSpacesClient.Common.Infrastructure;
using TimeZoneConverter;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using Foundation;
using System;

namespace WorkSpacesClient.macOS
{
    public class macOSTimeZoneService : ITimeZoneService
    {
        public string GetWindowsEquivalentTimeZoneId()
        {
            try
            {
                // The local zone name is in IANA form, for example America/New_York, which the
                // converter maps to Eastern Standard Time.
                string timeZone = NSTimeZone.LocalTimeZone.Name;
                Log.Info("Detected time zone in macOS: " + timeZone);

                string windowsTimeZone = TZConvert.IanaToWindows(timeZone);
                Log.Info("Determined Equivalent Windows TimeZone: " + windowsTimeZone);

                // An empty conversion result and any exception both fall back to the same Pacific
                // default, so callers always receive a usable Windows zone id.
                return string.IsNullOrEmpty(windowsTimeZone) ? "Pacific Standard Time" : windowsTimeZone;
            }
            catch (Exception e)
            {
                Log.Error("Exception while determining timeZone " + e.Message + ". Using default");
                return "Pacific Standard Time";
            }
        }
    }
}
