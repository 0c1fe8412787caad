/*
 * Builds the About screen content from localized strings, the device's product version and two
 * fixed link constants, and hands it to the output in one call.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public class AboutWorkspacePresenter : PresenterBase<IAboutWorkspacePresenterOutput>, IAboutWorkspacePresenterInput
    {
        public const string DownloadUrl = "https://clients.example/workspaces/";
        public const string TermsAndConditionsUrl = "https://help.example/workspaces/terms/";

        private readonly IDevice _device;

        public AboutWorkspacePresenter(IDevice device)
        {
            _device = device;
        }

        public override Task BeginUseCase()
        {
            // The strings are read when BeginUseCase runs, so they are in whatever culture
            // LocalizedStrings holds at that moment.
            Output.SetData(new AboutWorkspaceContentDto
            {
                Version = LocalizedStrings.VERSION_LABEL,
                VersionNumber = _device.ProductVersion,
                Owner = LocalizedStrings.WINDOW_TITLE,
                AllRights = LocalizedStrings.ALL_RIGHTS_RESERVED,
                DownLoadLink = DownloadUrl,
                DownLoadLinkTitle = LocalizedStrings.DOWNLOAD_LATEST_CLIENT,
                TermsAndConditionLink = TermsAndConditionsUrl,
                TermsAndConditionTitle = LocalizedStrings.TERMS_AND_CONDITIONS,
                CloseButtonText = LocalizedStrings.OK_BUTTON
            });
            // Completes at once, since nothing here awaits.
            return Task.CompletedTask;
        }
    }
}
