/*
 * Wraps the address from which the SSO sign-in page is loaded.
 */
namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public class SSOUrl
    {
        public string Url { get; set; }
    }
}
