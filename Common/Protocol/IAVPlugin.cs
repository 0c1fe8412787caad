/*
 * Contract for a protocol's audio and video plugin, covering video device choice, audio input
 * switching, and USB devices and their driver. IProtocolAdapter exposes one,
 * ProtocolManager.AVPlugin passes it on, and it extends IDisposable.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public interface IAVPlugin : IDisposable
    {
        Task<IEnumerable<PluginDevice>> GetVideoDevices();

        bool SetVideoDevice(string deviceId);

        bool SupportsAudioInModification();

        bool IsAudioInEnabled();

        void EnableAudioIn();

        void DisableAudioIn();

        bool EnableUsbDevice(string deviceName);

        bool DisableUsbDevice(string deviceName);

        IEnumerable<UsbDevice> GetUsbDevices();

        bool CanInstallUsbDriver();

        bool CanUpdateUsbDriver();

        Task<bool> InstallUsbDriver();
    }
}
