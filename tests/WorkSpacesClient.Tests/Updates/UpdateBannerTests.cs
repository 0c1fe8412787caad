/*
 * Registers with or without a remembered client version in the settings file, then checks the
 * sign-in page. With an older remembered version, the update banner shows and Sparkle reports the
 * newer package from the service run's update path. On a first launch, no banner shows. Both cases
 * must leave the settings file holding the running version, 5.30.0.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Updates
{
    // The sign-in page points Sparkle at the region's appcast; the banner shows in the launch after the client was updated.
    public class UpdateBannerTests
    {
        /// <summary>
        /// The banner names the running version, which both tests also expect to be saved as
        /// LastClientVersion.
        /// </summary>
        private const string Banner = "TitleLabel NSTextField \"You have successfully updated to version 5.30.0\"";

        [Fact]
        public void SignInPageAfterAnUpdateShowsTheBannerAndSparkleFindsTheNewerVersion()
        {
            using var service = new ServiceRun();
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            Directory.CreateDirectory(Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces"));
            // 5.29.0 is older than the running version, so this launch counts as the first one
            // after an update.
            File.WriteAllText(Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "UserSettings.json"), "{\"LastClientVersion\": \"5.29.0\"}");
            using var client = new ClientSession(service.Url, home);

            Journeys.Register(client, "WSLOCAL+ABC123");

            var screen = client.WaitFor(Banner);
            Assert.Contains("SubtitleLabel NSTextField \"If you are interested in finding out what is new, see the release notes\"", screen);
            // The package URL is built from the service run's URL, so Sparkle must have been
            // pointed at this service's appcast.
            client.WaitFor($"Sparkle: update 5.31.0 found at {service.Url}/updates/packages/WorkSpaces-5.31.0.pkg");
            Assert.Contains("\"LastClientVersion\": \"5.30.0\"", File.ReadAllText(Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "UserSettings.json")));
            Assert.Equal(0, client.Quit());
        }

        [Fact]
        public void FirstLaunchShowsNoBannerAndRemembersTheVersion()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);

            Journeys.Register(client, "WSLOCAL+ABC123");

            var screen = client.WaitFor("SsoLaunchButton NSButton");
            // No TitleLabel at all on the page, so no banner was drawn.
            Assert.DoesNotContain("TitleLabel", screen);
            Assert.Contains("\"LastClientVersion\": \"5.30.0\"", File.ReadAllText(Path.Combine(client.Home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "UserSettings.json")));
            Assert.Equal(0, client.Quit());
        }
    }
}
