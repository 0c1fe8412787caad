// Stand-in for the native crash SDK (MDCrashManager, MDCrashMetadata): reports are JSON files in a local folder; nothing leaves the machine.
using System.Collections.Concurrent;
using System.Text.Json;
using Foundation;

namespace CrashManager
{
    // Reports go to <LocalApplicationData>/CrashManager/<appId>/reports; "uploading" moves the newest one to .../uploaded.
    public class MDCrashManager : NSObject
    {
        static string _deviceId;
        readonly string _appId;
        readonly string _reports;
        readonly string _uploaded;
        string _marketplaceId;
        string _countryOfResidence;

        MDCrashManager(string appId)
        {
            _appId = appId;
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CrashManager", appId);
            _reports = Path.Combine(folder, "reports");
            _uploaded = Path.Combine(folder, "uploaded");
        }

        public static MDCrashManager CrashManagerWithAppId(string appId) => new MDCrashManager(appId);

        // The stand-in installs no signal or exception handlers, so there is nothing to disable.
        public static void DisableMachExceptionHandler() { }

        public static void DisableUncaughtExceptionHandler() { }

        public static void InsertDeviceID(string deviceId) => _deviceId = deviceId;

        public bool AllowsCellularAccess { get; set; }

        public bool TestMode { get; set; }

        public void SetMarketplaceId(string marketplaceId) => _marketplaceId = marketplaceId;

        public void SetCountryOfResidence(string countryOfResidence) => _countryOfResidence = countryOfResidence;

        public bool EnableCrashReportsAndReturnError(out NSError error)
        {
            try
            {
                Directory.CreateDirectory(_reports);
                Directory.CreateDirectory(_uploaded);
                error = null;
                return true;
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                error = new NSError(new NSString("MDCrashManagerErrorDomain"), 1,
                    new NSDictionary(NSError.LocalizedDescriptionKey, new NSString(e.Message)));
                return false;
            }
        }

        // The native SDK takes the message as a format string, hence the caller's "%%".
        public void RecordNativeError(string error, NSDictionary metadata, NSString crashType)
        {
            var report = new
            {
                appId = _appId,
                time = DateTime.UtcNow,
                crashType = crashType?.ToString(),
                error = error.Replace("%%", "%"),
                metadata = metadata?.ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString()),
                sessionMetadata = MDCrashMetadata.Session.ToDictionary(),
                deviceId = _deviceId,
                marketplaceId = _marketplaceId,
                countryOfResidence = _countryOfResidence,
                testMode = TestMode,
            };
            Directory.CreateDirectory(_reports);
            var path = Path.Combine(_reports, $"{DateTime.UtcNow:yyyyMMddHHmmssfffffff}-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, JsonSerializer.Serialize(report, new JsonSerializerOptions { WriteIndented = true }));
        }

        public void UploadLastCrashReport()
        {
            var last = Directory.Exists(_reports) ? Directory.GetFiles(_reports, "*.json").Max() : null;
            if (last != null)
            {
                Directory.CreateDirectory(_uploaded);
                File.Move(last, Path.Combine(_uploaded, Path.GetFileName(last)));
            }
        }
    }

    public class MDCrashMetadata : NSObject
    {
        internal static readonly ConcurrentDictionary<string, string> Session = new();

        public static NSError AddSessionMetadata(string value, string key)
        {
            Session[key] = value;
            return null;
        }
    }
}
