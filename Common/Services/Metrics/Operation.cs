/*
 * Operations that prefix every Metric entry; each entry uses the member's name exactly as written,
 * so renaming a member changes the logged text.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum Operation
    {
        None,
        scopeNone,
        Flow,
        ScreenViewed,
        Auto,
        AutoDownload,
        AutoInstall,
        AutoVerify,
        DisableAutoUpdate,
        CoBranding,
        SetCobrandingAssets,
        CLIENT_NOTIFICATION,
        ATTEMPT_WARP_DRIVE_AND_CONNECT,
        MacOSClientUpdateBanner,
        PCAUserUpdateCertificates,
        WarpDriveAuthenticationPage,
        STREAMINGMETRIC,
        SuccessStreaming
    }
}
