/*
 * Gives the integer codes of an update error domain as named values. The codes are grouped by
 * phase in blocks of a thousand: setup checks 1–7, appcast 1000s, download 2000s, extraction
 * 3000s, installation 4000s and API misuse 5000.
 */
namespace UpsparkleNet
{
    // typedef NS_ERROR_ENUM(SUSparkleErrorDomain, SUError) {
	public enum SUError    {
		/// <summary>
		/// Every member has an explicit value, so a raw error code can be cast straight to SUError;
		/// changing any value breaks that mapping.
		/// </summary>
		SUNoPublicDSAFoundError = 1,
		SUInsufficientSigningError = 2,
		SUInsecureFeedURLError = 3,
		SUInvalidFeedURLError = 4,
		SUInvalidUpdaterError = 5,
		SUInvalidHostBundleIdentifierError = 6,
		SUInvalidHostVersionError = 7,

		// Appcast phase errors.
		SUAppcastParseError = 1000,
		SUNoUpdateError = 1001,
		SUAppcastError = 1002,
		SURunningFromDiskImageError = 1003,
		SUResumeAppcastError = 1004,
		SURunningTranslocated = 1005,
		SUWebKitTerminationError = 1006,
		SUReleaseNotesError = 1007,
    
		// Download phase errors.
        SUTemporaryDirectoryError = 2000,
		SUDownloadError = 2001,

		// Extraction phase errors.
		SUUnarchivingError = 3000,
		SUSignatureError = 3001,
		SUValidationError = 3002,

		// Installation phase errors
        SUFileCopyFailure = 4000,
		SUAuthenticationFailure = 4001,
		SUMissingUpdateError = 4002,
		SUMissingInstallerToolError = 4003,
		SURelaunchError = 4004,
		SUInstallationError = 4005,
		SUDowngradeError = 4006,
		SUInstallationCanceledError = 4007,
		SUInstallationAuthorizeLaterError = 4008,
		SUNotValidUpdateError = 4009,
		SUAgentInvalidationError = 4010,
		SUInstallationRootInteractiveError = 4011,
		SUInstallationWriteNoPermissionError = 4012,

		// API misuse errors
        SUIncorrectAPIUsageError = 5000,
	}
}
