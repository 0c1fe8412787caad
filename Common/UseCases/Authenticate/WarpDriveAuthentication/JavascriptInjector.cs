/*
 * Holds a script that yields the loaded page's whole HTML markup.
 */
namespace WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication
{
    public static class JavascriptInjector
    {
        public static string RetrievePageContent => "document.documentElement.outerHTML";
    }
}
