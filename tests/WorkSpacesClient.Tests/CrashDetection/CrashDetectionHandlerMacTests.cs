/*
 * Checks the crash handler's report files for a unique app id under
 * LocalApplicationData/CrashManager. Once detection is enabled, a recorded exception becomes one
 * JSON report in the reports folder. The report holds the exception text, the errorDomain
 * handledException and the metadata passed in. UploadLastCrash then moves that file, name kept,
 * into the uploaded folder.
 */
using System.Text.Json;
using CrashManager;

namespace WorkSpacesClient.Tests.CrashDetection
{
    public class CrashDetectionHandlerMacTests
    {
        [Fact]
        public void RecordedExceptionIsReportedLocallyAndUploadMovesItToUploaded()
        {
            // A fresh GUID per run keeps the folder apart from other runs, so the single-file
            // checks see only this test's report.
            var appId = "CrashDetectionTest-" + Guid.NewGuid().ToString("N");
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashManager", appId);
            var reports = Path.Combine(folder, "reports");
            var uploaded = Path.Combine(folder, "uploaded");
            try
            {
                var handler = CrashDetectionHandlerMac.Instance(appId);
                Assert.True(handler.EnableCrashDetection());

                handler.RecordException(new InvalidOperationException("disk 100% full"),
                    new Dictionary<string, string> { ["screen"] = "registration" });

                var report = Assert.Single(Directory.GetFiles(reports));
                using (var json = JsonDocument.Parse(File.ReadAllText(report)))
                {
                    var root = json.RootElement;
                    Assert.Contains("System.InvalidOperationException: disk 100% full", root.GetProperty("error").GetString());
                    Assert.Equal("handledException", root.GetProperty("metadata").GetProperty("errorDomain").GetString());
                    Assert.Equal("registration", root.GetProperty("metadata").GetProperty("screen").GetString());
                }

                handler.UploadLastCrash();

                Assert.Empty(Directory.GetFiles(reports));
                Assert.Equal(Path.GetFileName(report), Path.GetFileName(Assert.Single(Directory.GetFiles(uploaded))));
            }
            finally
            {
                // Directory.Delete throws on a folder that does not exist, as when the handler
                // never created it.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
