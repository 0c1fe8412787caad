/*
 * DEVICE_TYPE_WEBCAM is an alias holding Webcam's value, so both compare equal.
 */
namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    public enum RedirectedDeviceType
    {
        Webcam,
        AudioIn,
        DEVICE_TYPE_WEBCAM = Webcam
    }
}
