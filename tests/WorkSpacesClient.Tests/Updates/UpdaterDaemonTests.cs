/*
 * Drives the macOS updater's parts directly. A configuration is built over a device subclass that
 * moves the data folder into a per-test temp folder and points the update URL at the service run;
 * the tests then read the appcast, download the package, and run the DSA and certificate
 * validators. All tests in the class share the service run through the Service fixture, while
 * xUnit creates a new instance, and so a new temp folder, for each test, which Dispose deletes.
 * The registration test also runs a real client whose home lies inside that folder.
 */
using System.Security.Cryptography;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.Updater;
using WorkSpacesClient.macOS.Updater.AutoUpdate;
using WorkSpacesClient.macOS.Updater.Configuration;
using WorkSpacesClient.macOS.Updater.Infrastructure;
using WorkSpacesClient.macOS.Updater.Util;
using WorkSpacesClient.macOS.Updater.Validators;
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Updates
{
    // The auto-update daemon's check → download → validate steps against the service's appcast and package,
    // with the daemon's machine-wide folder moved into a temp folder.
    public sealed class UpdaterDaemonTests : IClassFixture<UpdaterDaemonTests.Service>, IDisposable
    {
        /// <summary>
        /// Comes from the class fixture, so one service run serves all the tests here.
        /// </summary>
        private readonly ServiceRun _service;
        /// <summary>
        /// A new folder for each test instance; Dispose removes it.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("workspaces-updater-").FullName;
        private readonly MacOSUpdaterConfiguration _config;

        public UpdaterDaemonTests(Service service)
        {
            _service = service.Run;
            // The daemon's classes log through the shared log: keep its file in the temp folder too.
            Log.SetUp(LogLevel.INFO, Path.Combine(Path.GetTempPath(), "workspaces-updater-tests", "logs"));
            _config = new MacOSUpdaterConfiguration(new TempUpdaterDevice(_folder, _service.Url));
        }

        [Fact]
        public async Task DaemonFindsDownloadsAndVerifiesTheUpdateUntilTheSignerTrustCheck()
        {
            // The installed version read from the bundle is 5.30.0, and the appcast must offer
            // 5.31.0.
            var info = CheckForUpdates(InstalledVersion());
            Assert.True(info.UpdateAvailable);
            Assert.Equal("5.31.0", info.UpdateVersion);

            var package = Download(info);
            // Completing without an exception means the package matches the appcast's DSA
            // signature.
            await new DsaSignatureValidator(info.DsaSignature).Validate(package);

            // Signature and signer name match; the service's own root certificate is not trusted by this machine.
            var refused = await Assert.ThrowsAsync<CryptographicException>(() => new PkgCertificateValidator(Constants.CERT_NAME).Validate(package));
            Assert.StartsWith("The package's certificate is not trusted", refused.Message);
        }

        [Fact]
        public void AnAppcastOfferingTheInstalledVersionIsNoUpdate()
        {
            // An appcast offering the same version as the installed one is not an update.
            Assert.False(CheckForUpdates(InstalledVersion("5.31.0")).UpdateAvailable);
        }

        [Fact]
        public void DaemonFollowsTheRegistrationTheClientSaved()
        {
            var users = Path.Combine(_folder, "Users");
            // Parent of Library is alice's home, placed under the Users folder that the
            // configuration below is given.
            var home = Directory.CreateDirectory(Path.Combine(users, "alice", "Library")).Parent.FullName;
            // The Apple stand-in keeps Application Support in ~/.config: link it where a Mac has it.
            Directory.CreateSymbolicLink(Path.Combine(home, "Library", "Application Support"), Path.Combine(home, ".config"));
            using var client = new ClientSession(_service.Url, home);
            Journeys.Register(client, "WSLOCAL+ABC123");
            Assert.Equal(0, client.Quit());

            // The organisation and region name the daemon's custom appcast.
            var registration = new MacOSUpdaterConfiguration(_config.Device, users).CurrentRegistration;
            Assert.Equal(("WSLOCAL+ABC123", "Example Corp", "local"), (registration.RegistrationCode, registration.OrgName, registration.Region.Name));
        }

        [Fact]
        public void AppcastOfAnUnknownRegionIsNotFound()
        {
            // The realm and appcast name are valid and only the region is unknown, so the 404 must
            // come from that region alone.
            var url = new Uri($"{_service.Url}/updates/{_config.Region.Realm}/nowhere-1/osx/{_config.AppCastFileName}");
            var error = Assert.Throws<HttpRequestException>(() => DownloadManager.CheckForUpdates(url, new Version(1, 0), 0));
            Assert.Equal(System.Net.HttpStatusCode.NotFound, error.StatusCode);
        }

        [Fact]
        public async Task AlteredPackageOrOtherSignerIsRefused()
        {
            // Version 1.0 makes any offered version count as newer.
            var info = CheckForUpdates(new Version(1, 0));
            var package = Download(info);

            // The signature is valid but the expected signer name differs, so the signer check
            // alone must fail.
            var other = await Assert.ThrowsAsync<CryptographicException>(() => new PkgCertificateValidator("Developer ID Installer: Someone Else").Validate(package));
            Assert.Contains("expected 'Developer ID Installer: Someone Else'", other.Message);

            var bytes = File.ReadAllBytes(package);
            // XOR with 0xFF flips all bits of the last byte, so the file no longer matches its
            // signature.
            bytes[^1] ^= 0xFF;
            File.WriteAllBytes(package, bytes);
            var altered = await Assert.ThrowsAsync<CryptographicException>(() => new DsaSignatureValidator(info.DsaSignature).Validate(package));
            Assert.StartsWith("DSA signature does not match", altered.Message);

            // A string that is not a valid signature encoding must fail with FormatException
            // instead of a signature mismatch.
            await Assert.ThrowsAsync<FormatException>(() => new DsaSignatureValidator("not-a-signature").Validate(package));
        }

        // Reads the version as the daemon reads the installed client's: the built client's Info.plist (5.30.0) in an app bundle,
        // or that plist with another version.
        private Version InstalledVersion(string version = "5.30.0")
        {
            var contents = Directory.CreateDirectory(Path.Combine(_folder, "WorkSpaces.app", "Contents")).FullName;
            // Every occurrence of 5.30.0 in the plist is replaced, so the bundle reports the
            // requested version.
            File.WriteAllText(Path.Combine(contents, "Info.plist"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Info.plist")).Replace("5.30.0", version));
            // The argument is the plist path without its extension, then a space, then the key to
            // read.
            return ApplicationVersion.Read(Path.Combine(contents, "Info") + " CFBundleShortVersionString");
        }

        private UpdateInformation CheckForUpdates(Version current)
        {
            // Builds the appcast URL from the update base, realm, endpoint region, the lower-cased
            // platform and the appcast file name.
            var url = $"{_config.Device.GetUpdateUrl(_config.Region)}{_config.Region.Realm}/{_config.Region.EndpointRegion}/"
                + $"{_config.Device.Platform.ToLowerInvariant()}/{_config.AppCastFileName}";
            return DownloadManager.CheckForUpdates(new Uri(url), current, 0);
        }

        private string Download(UpdateInformation info)
        {
            // Downloads go under the updates folder in a subfolder named after the version.
            var path = Path.Combine(_config.UpdatesDirectory, info.UpdateVersion, _config.InstallerName);
            DownloadManager.DownloadUpdate(info.DownloadUrl, info.UpdateVersion, path);
            return path;
        }

        public void Dispose()
        {
            // Recursive, so the downloaded packages and the client home are removed as well.
            Directory.Delete(_folder, true);
        }

        public sealed class Service : IDisposable
        {
            public ServiceRun Run { get; } = new ServiceRun();

            public void Dispose() => Run.Dispose();
        }

        private sealed class TempUpdaterDevice : macOSUpdaterDevice
        {
            private readonly string _folder;
            private readonly string _serviceUrl;

            public TempUpdaterDevice(string folder, string serviceUrl)
            {
                _folder = folder;
                _serviceUrl = serviceUrl;
            }

            /// <summary>
            /// Moving the machine-wide data folder into the temp folder keeps the updates folder
            /// inside it.
            /// </summary>
            public override string AppDataFolder => _folder;

            /// <summary>
            /// Ignores the region, so every region resolves to the service run's update path.
            /// </summary>
            public override string GetUpdateUrl(Region region) => $"{_serviceUrl}/updates/";
        }
    }
}
