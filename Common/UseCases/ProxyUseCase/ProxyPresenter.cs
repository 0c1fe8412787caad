/*
 * Shows the saved proxy settings and validates what the user enters. Valid settings are trimmed
 * and saved into the user settings, and then the window closes. Only a custom proxy is checked:
 * its address must be a host name or IP literal, and its port a number from 1 to 65535. The IPv6
 * option is offered for every proxy type except a custom proxy, both when the page opens and after
 * saving.
 */
using System.ComponentModel.DataAnnotations;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public class ProxyPresenter : PresenterBase<IProxyPresenterOutput>, IProxyPresenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public ProxyPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            var proxySettings = _settingsInteractor.GetProxySettings();
            Output.SetData(proxySettings);
            // With no saved settings this behaves as no proxy, so IPv6 is enabled.
            ShowIPv6Setting(proxySettings?.ProxyType ?? ProxyType.NoProxy);
            return Task.CompletedTask;
        }

        // Saves valid settings; the HTTP clients created afterwards use them.
        public void SetData(ProxySettings proxySettings)
        {
            var validationResult = Validate(proxySettings);
            if (validationResult != ValidationResult.Success)
            {
                Log.Warning("Proxy settings refused: {0} ({1})", validationResult.ErrorMessage, string.Join(", ", validationResult.MemberNames));
                Output.ShowValidationErrors(validationResult);
                return;
            }

            if (proxySettings.ProxyType == ProxyType.CustomProxy)
            {
                // Trimming happens only after validation passed, which ensures both values are
                // non-null here.
                proxySettings.ProxyAddress = proxySettings.ProxyAddress.Trim();
                proxySettings.ProxyPort = proxySettings.ProxyPort.Trim();
                // A custom proxy always turns the dual-stack IPv6 option off, in line with the
                // disabled control.
                proxySettings.UseDualStackIPv6 = false;
            }
            var settings = _settingsInteractor.GetUserSettings();
            settings.ProxySettings = proxySettings;
            _settingsInteractor.SaveUserSettings(settings);
            Log.Info("Proxy settings saved: {0}", proxySettings.ProxyType);
            ShowIPv6Setting(proxySettings.ProxyType);
            Output.CloseWindow();
        }

        private void ShowIPv6Setting(ProxyType proxyType)
        {
            if (proxyType == ProxyType.CustomProxy)
            {
                Output.DisableIPv6Setting();
            }
            else
            {
                Output.EnableIPv6Setting();
            }
        }

        private static ValidationResult Validate(ProxySettings proxySettings)
        {
            if (proxySettings.ProxyType != ProxyType.CustomProxy)
            {
                return ValidationResult.Success;
            }
            var invalid = new List<string>();
            // Brackets around IPv6 literals are stripped before the check; e.g. "[::1]" becomes
            // "::1", which CheckHostName accepts as IPv6.
            var address = proxySettings.ProxyAddress?.Trim().Trim('[', ']');
            if (string.IsNullOrEmpty(address) || Uri.CheckHostName(address) == UriHostNameType.Unknown)
            {
                invalid.Add(nameof(ProxySettings.ProxyAddress));
            }
            // For example, " 8080 " passes, while "0", "70000" or "abc" fail.
            if (!int.TryParse(proxySettings.ProxyPort?.Trim(), out var port) || port < 1 || port > 65535)
            {
                invalid.Add(nameof(ProxySettings.ProxyPort));
            }
            // Both failing fields are reported together under one message.
            return invalid.Count == 0 ? ValidationResult.Success : new ValidationResult(LocalizedStrings.PROXY_SETTINGS_INVALID, invalid);
        }
    }
}
