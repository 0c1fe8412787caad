/*
 * Compile-time string names for the app's image assets: the icon, spinner, logo and status images.
 */
namespace WorkSpacesClient.macOS.UI.Constant;

public static class Images
{
    public const string APP_ICON_NAME = "AppIcon";
    public const string SPINNER_IMAGE_NAME = "spinner";
    public const string DefaultLogoFileName = "WSLogo";
    public const string SUCCESS_IMAGE_NAME = "success";
    public const string ERROR_IMAGE_NAME ="error";
    public const string NONETWORK_IMAGE_NAME = "nonetwork";
}
