/*
 * Launches the client three times against one home folder whose settings turn on automatic log
 * upload, and records each run's unsent log file name. Every launch after the first must log the
 * upload of the run before's file. The last log must not upload the first run's file a second
 * time. The service's log folder must hold exactly the first two files.
 */
using WorkSpacesClient.Tests.Driver;
using WorkSpacesService;

namespace WorkSpacesClient.Tests.Settings
{
    // With diagnostic logging on, each launch sends the earlier runs' finished logs to the service, once each.
    public class LogUploadTests
    {
        [Fact]
        public void ALaunchSendsTheLogOfTheRunBeforeOnce()
        {
            using var service = new ServiceRun();
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            var folder = Directory.CreateDirectory(Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces")).FullName;
            File.WriteAllText(Path.Combine(folder, "UserSettings.json"), "{\"IsAutoLogUploadEnabled\": true}");
            var logs = Path.Combine(folder, "logs");
            var names = new List<string>();
            string log = null;
            for (var run = 0; run < 3; run++)
            {
                // Each run is ended by Quit rather than a using block, so the next launch starts
                // after this process has exited.
                var client = new ClientSession(service.Url, home);
                client.WaitFor("RegisterButton NSButton");
                if (run > 0)
                {
                    // Waits in the log, not on the screen, for the previous run's file to be
                    // uploaded.
                    client.WaitForLog("Uploaded log file " + names[run - 1]);
                }
                Assert.Equal(0, client.Quit());
                log = client.Log;
                // Single throws if more than one unsent log remains, so earlier runs' logs must by
                // then end in .sent.log.
                names.Add(Path.GetFileName(Directory.GetFiles(logs, "*.log").Single(f => !f.EndsWith(".sent.log"))));
            }

            // log holds the third run's log, which must not repeat the first run's upload.
            Assert.DoesNotContain("Uploaded log file " + names[0], log);
            var uploaded = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, LogEndpoints.FolderName), "*.log", SearchOption.AllDirectories)
                .Where(f => names.Contains(Path.GetFileName(f))).ToList();
            // Only the first two names are expected because the third run's log would be sent only
            // by a later launch.
            Assert.Equal(names.Take(2).Order(), uploaded.Select(Path.GetFileName).Order());
            Assert.Contains("[INFO] Target framework", File.ReadAllText(uploaded[0]));
            // Uploaded copies are deleted so later runs of the test start from a service folder
            // without them.
            uploaded.ForEach(File.Delete);
            Directory.Delete(home, true);
        }
    }
}
