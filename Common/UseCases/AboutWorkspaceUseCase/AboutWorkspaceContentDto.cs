/*
 * Texts and links for the About screen, all plain strings, which AboutWorkspacePresenter fills and
 * hands to its output's SetData.
 */
namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public class AboutWorkspaceContentDto
    {
        public string Version { get; set; }
        public string VersionNumber { get; set; }
        public string Owner { get; set; }
        public string AllRights { get; set; }
        public string DownLoadLink { get; set; }
        public string DownLoadLinkTitle { get; set; }
        public string TermsAndConditionLink { get; set; }
        public string TermsAndConditionTitle { get; set; }
        public string CloseButtonText { get; set; }
    }
}
