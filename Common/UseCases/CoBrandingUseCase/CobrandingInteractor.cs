/*
 * Keeps each registration's branding in its own folder under the user's application data, as
 * assets.json plus an optional logo.png. RefreshAssetsAsync fetches the branding from
 * RegistrationGateway, puts it in ClientCustomizationCache, writes the folder and returns the new
 * assets. GetCachedAssets reads back the assets.json of the first stored registration without any
 * network call.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    // The branding of each registration is kept on disk (its assets and logo) so that later pages and runs show it.
    public class CobrandingInteractor : ICobrandingInteractor
    {
        private const string AssetsFileName = "assets.json";
        private const string LogoFileName = "logo.png";

        private readonly RegistrationGateway _registrationGateway;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ClientCustomizationCache _customizationCache;
        private readonly string _folder;

        public CobrandingInteractor(RegistrationGateway registrationGateway, ISettingsInteractor settingsInteractor, ClientCustomizationCache customizationCache)
        {
            _registrationGateway = registrationGateway;
            _settingsInteractor = settingsInteractor;
            _customizationCache = customizationCache;
            var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            // DoNotVerify returns the path without checking that it exists; RefreshAssetsAsync
            // creates the folders when it writes.
            _folder = Path.Combine(applicationData, "WorkSpaces", "Branding");
        }

        public PlatformWsAssetsDto GetCachedAssets()
        {
            var registrationCode = _settingsInteractor.GetRegistrations().FirstOrDefault()?.RegistrationCode;
            // With no registration, or no assets.json written yet, the result is null rather than
            // an exception.
            var file = registrationCode == null ? null : Path.Combine(FolderOf(registrationCode), AssetsFileName);
            return file != null && File.Exists(file) ? JsonConvert.DeserializeObject<PlatformWsAssetsDto>(File.ReadAllText(file)) : null;
        }

        public async Task<PlatformWsAssetsDto> RefreshAssetsAsync(RegistrationPersistenceDto registration)
        {
            var branding = await _registrationGateway.GetBrandingAsync(registration.RegistrationCode, registration.Region).ConfigureAwait(false);
            _customizationCache.CachedBranding = branding;
            // Only the DeviceTypeOsx branding is read. A null reply or missing entry leaves every
            // asset field null and IsCoBranded false, yet assets.json is still written.
            var device = branding?.DeviceTypeOsx;
            var folder = FolderOf(registration.RegistrationCode);
            Directory.CreateDirectory(folder);
            var assets = new PlatformWsAssetsDto
            {
                ItSupportUrl = device?.SupportLink,
                SupportLinkUrl = device?.SupportLink,
                ItSupportEmailAddress = device?.SupportEmail,
                BannerDescription = device?.LoginMessage?.Values.FirstOrDefault(),
            };
            // IsCoBranded is set only after the logo bytes are written. A failed download
            // therefore throws before assets.json is rewritten, and the earlier file stays in
            // place.
            if (!string.IsNullOrEmpty(device?.LogoUrl))
            {
                assets.WorkSpaceBrandedUrlFullPath = Path.Combine(folder, LogoFileName);
                await File.WriteAllBytesAsync(assets.WorkSpaceBrandedUrlFullPath, await _registrationGateway.DownloadAsync(device.LogoUrl).ConfigureAwait(false)).ConfigureAwait(false);
                assets.IsCoBranded = true;
            }
            File.WriteAllText(Path.Combine(folder, AssetsFileName), JsonConvert.SerializeObject(assets, Formatting.Indented));
            return assets;
        }

        private string FolderOf(string registrationCode)
        {
            // Each character that is not a letter or digit becomes an underscore, so AB+12/x maps
            // to the folder AB_12_x, and A+B and A/B share one folder.
            return Path.Combine(_folder, string.Concat(registrationCode.Select(c => char.IsLetterOrDigit(c) ? c : '_')));
        }
    }
}
