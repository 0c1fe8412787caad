/*
 * Holds fixed identifier strings for the main, dialog and session windows as compile-time
 * constants.
 */
namespace WorkSpacesClient.Common.Constants
{
    public static class AutomationIds
    {
        public const string MainWindow = "MainWindow";
        public const string DialogWindow = "DialogWindow";
        public const string SessionWindow = "SessionWindow";
    }
}
