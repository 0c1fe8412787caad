/*
 * Startup settings, such as those parsed from a workspaces link: registration code, user name, and
 * the SSO code and state. A non-empty SSO code marks an SSO resume.
 */
namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    public class StartUpConfigDto
    {
        public string RegCode { get; set; }

        public string UserName { get; set; }

        public string SsoAuthCode { get; set; }

        public string SsoState { get; set; }

        public bool IsSsoResume() => !string.IsNullOrEmpty(SsoAuthCode);
    }
}
