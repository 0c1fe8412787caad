/*
 * Holds the fixed names, paths, timings and identifiers the updater uses. On-disk locations are
 * built with Path.Combine from private segments, while the launchd, installer and temp-file paths
 * are literal absolute strings.
 */
using Path = System.IO.Path;

namespace WorkSpacesClient.macOS.Updater
{
    public static class Constants
    {
        private const string LIBRARY                  = "Library";
        private const string APPLICATION_SUPPORT      = "Application Support";
        private const string BELLATIA                      = "Amazon Web Services";
        private const string AMAZON_WORKSPACES        = "Amazon WorkSpaces";
        private const string UPDATER_SERVICE          = "WorkSpacesClientUpdaterService";
        private const string USER_SETTINGS_FILENAME   = "UserSettings.json";
        private const string LOGS_DIRNAME             = "logs";
        
        /// <summary>
        /// Combining this separator first makes UPDATER_BASE absolute under /Library/Application
        /// Support.
        /// </summary>
        public static readonly string ROOT_RELATIVE_PATH = Path.DirectorySeparatorChar.ToString();

        private static readonly string BELLATIA_WORKSPACES_PATH = Path.Combine(LIBRARY, APPLICATION_SUPPORT, BELLATIA, AMAZON_WORKSPACES);

        // Updater base path
        private static readonly string UPDATER_BASE = Path.Combine(ROOT_RELATIVE_PATH, BELLATIA_WORKSPACES_PATH, UPDATER_SERVICE);

        /// <summary>
        /// Unlike the updater paths, this one has no leading separator and stays relative.
        /// </summary>
        public static readonly string MAC_USER_SETTINGS_RELATIVE_PATH = Path.Combine(BELLATIA_WORKSPACES_PATH, USER_SETTINGS_FILENAME);

        public static readonly string MAC_LOGS_DIR = Path.Combine(UPDATER_BASE, LOGS_DIRNAME);
        public static readonly string MAC_UPDATER_APPLICATION_SUPPORT_DIR = UPDATER_BASE;

        public static readonly string MAC_USERS_DIR = Path.Combine(ROOT_RELATIVE_PATH, "Users");

        public const string PRODUCT_NAME = "WorkSpaces";
        public const string MAC_UPDATER_SERVICE_LOG_NAME = UPDATER_SERVICE;
        /// <summary>
        /// The signer name that PkgCertificateValidator requires on downloaded packages.
        /// </summary>
        public const string CERT_NAME                              = "Developer ID Installer: PELDATRA Mobile LLC";
        public const string MAC_VERSION_LOCATION                   = "/Applications/WorkSpaces.app/Contents/Info CFBundleShortVersionString";
        public const string MAC_APPCAST_FILE_NAME                  = "Updates.xml";
        public const string DEFAULT_APPCAST_REGION_KEY             = "WSpdx";
        public const string MAC_INSTALLER_NAME                     = "WorkSpaces.pkg";
        public const string MAC_CLIENT_PROCESS_NAME                = "WorkSpaces";
        public const string UPDATER_VERSION_KEY                    = "CFBundleVersion";
        public const string CUSTOM_APPCAST_NAME                    = "WorkSpacesAppCast.xml";
        /// <summary>
        /// In minutes. INSTALLATION_CHECK_INTERVAL_SEC below is in seconds, even though both values
        /// are 15.
        /// </summary>
        public const int    UPDATE_CHECK_INTERVAL_MIN              = 15;
        public const int    INSTALLATION_CHECK_INTERVAL_SEC        = 15;
        /// <summary>
        /// Written just before the installer runs.
        /// </summary>
        public const string WS_UPDATER_NO_UNLOAD_FLAG_FILE         = "/tmp/com.amazon.workspaces.updater.nounload";
        public const string WS_UPDATER_PLIST_FILE_PATH             = "/Library/LaunchDaemons/com.amazon.workspaces.updater.plist";
        /// <summary>
        /// The launchctl target used to disable the updater when the client is missing.
        /// </summary>
        public const string WS_UPDATER_DAEMON_DOMAIN               = "system/com.amazon.workspaces.updater";
        /// <summary>
        /// While this executable exists the updater keeps running; once it is missing, the daemon
        /// disables itself.
        /// </summary>
        public const string WORKSPACES_APP_PATH                    = "/Applications/WorkSpaces.app/Contents/MacOS/WorkSpaces";
        public const string WS_INSTALL_LOG_FILE                    = "/tmp/ws_installer.log";
        public const string WS_DISABLE_UPDATE_DAEMON_LOG_FILE      = "/tmp/ws_disable_auto_update.log";

        public const int INSTALLATION_TIMEOUT_MS = 900000;
    }
}
