/*
 * Seeds two crash reports in a temp home's crash folder and launches the client. It then polls for
 * the report whose name sorts later to appear under the uploaded folder with its content
 * unchanged, and finally checks that only the other report is left.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Updates
{
    public class CrashUploadAtLaunchTests
    {
        [Fact]
        public void LaunchUploadsTheLastCrashReportIntoTheLocalUploadedFolder()
        {
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            var crashFolder = Path.Combine(home, ".local", "share", "CrashManager", "YOUR_DEVICE_TYPE_ID");
            var reports = Directory.CreateDirectory(Path.Combine(crashFolder, "reports")).FullName;
            // Both names begin with a fixed-width timestamp, so this one sorts before the next.
            File.WriteAllText(Path.Combine(reports, "20261201000000-older.json"), "{\"error\":\"SIGBUS\"}");
            File.WriteAllText(Path.Combine(reports, "20261202000000-last.json"), "{\"error\":\"SIGSEGV\"}");

            using var client = new ClientSession(home: home);
            client.WaitFor("RegisterButton NSButton");

            var uploaded = Path.Combine(crashFolder, "uploaded", "20261202000000-last.json");
            // Polls up to 100 times at 50 ms, about five seconds, and stops as soon as the file
            // exists; if it never appears, ReadAllText below throws.
            for (var i = 0; i < 100 && !File.Exists(uploaded); i++)
            {
                Thread.Sleep(50);
            }
            Assert.Equal("{\"error\":\"SIGSEGV\"}", File.ReadAllText(uploaded));
            // Assert.Single returns the only remaining file, which must be the older report.
            Assert.Equal(Path.Combine(reports, "20261201000000-older.json"), Assert.Single(Directory.GetFiles(reports)));
            Assert.Equal(0, client.Quit());
        }
    }
}
