using System.Reflection;

namespace WorkSpacesClient.Common.Constants
{
    public static class ApplicationVersion
    {
        public static Version VERSION => (Assembly.GetEntryAssembly() ?? typeof(ApplicationVersion).Assembly).GetName().Version;
    }
}
