/*
 * Connects the device-redirection use case to the AV plugin that ProtocolManager exposes.
 * GetDevices turns the plugin's video devices, plus one microphone entry when the plugin supports
 * it, into DeviceRedirectionDTO records. UpdateUSBDevicesStatus sends the user's choices back to
 * the plugin. Every entry point reads ProtocolManager.AVPlugin again on each call and treats a
 * null plugin as nothing to do: it returns an empty list or false. GetConnectedUSBDevicesAsync
 * only forwards to GetDevices, so the USB list is the same webcam and microphone list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;

namespace WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;

public class DesktopDeviceRedirectionGateway : IDesktopDeviceRedirectionGateway
{
    private ProtocolManager _protocolManager;

    public DesktopDeviceRedirectionGateway(ProtocolManager protocolManager)
    {
        _protocolManager = protocolManager;
    }

    public async Task<List<DeviceRedirectionDTO>> GetDevices()
    {
        var deviceList = new List<DeviceRedirectionDTO>();
        var avPlugin = _protocolManager.AVPlugin;

        // With no AV plugin the caller gets an empty list, not null.
        if (avPlugin == null)
        {
            return deviceList;
        }

        var videoDeviceList = await avPlugin.GetVideoDevices().ConfigureAwait(false);
        foreach (var device in videoDeviceList)
        {
            // Every webcam starts with DeviceRedirectToRemote false; the caller sets it before
            // passing the list back to UpdateUSBDevicesStatus.
            var dev = new DeviceRedirectionDTO
            {
                DeviceFriendlyName = device.Name,
                DeviceUniqueID = device.Id,
                DeviceType = RedirectedDeviceType.Webcam,
                DeviceRedirectToRemote = false
            };
            deviceList.Add(dev);
        }

        // The microphone is one fixed entry with ID "100", added only when the plugin allows
        // audio-in changes. Its IsRedirected mirrors the plugin's current audio-in state.
        if(avPlugin.SupportsAudioInModification())
        {
            var audioInDevice = new DeviceRedirectionDTO
            {
                DeviceFriendlyName = "Microphone",
                DeviceUniqueID = "100",
                DeviceType = RedirectedDeviceType.AudioIn,
                Useable = true,
                SupportsIsRedirected = true,
                IsRedirected = avPlugin.IsAudioInEnabled(),
            };

            deviceList.Add(audioInDevice);
        }

        return deviceList;
    }
    public async Task<List<DeviceRedirectionDTO>> GetConnectedUSBDevicesAsync()
    {      
        return await GetDevices();
    }

    public async Task UpdateUSBDevicesStatus(List<DeviceRedirectionDTO> deviceList, bool rememberDevicesState = false)
    {
        Log.Debug("Changing USB Device Redirection Status Begin ");

        // The synchronous plugin calls run on a thread-pool thread, so the awaiting caller is not
        // blocked while they run.
        await Task.Run(() => UpdateUSBDeviceRedirectStatusInternal(deviceList)).ConfigureAwait(false);

        Log.Debug("Changing USB Device Redirection Status End");
    }

    public void UpdateUSBDeviceRedirectStatusInternal(List<DeviceRedirectionDTO> deviceList)
    {
        IAVPlugin avPlugin = _protocolManager.AVPlugin;

        if (avPlugin != null)
        {
            // Only the first webcam marked for redirection becomes the video device, and null is
            // passed when none is marked. Example: webcams A (false) and B (true) make B the video
            // device.
            var videoDevice = deviceList.FirstOrDefault(device => device.DeviceRedirectToRemote == true && device.DeviceType == RedirectedDeviceType.Webcam);
            avPlugin.SetVideoDevice(videoDevice?.DeviceUniqueID);

            // Each webcam is then enabled or disabled on its own, so several can be enabled even
            // though only one is the video device.
            var messageDevice = deviceList.Where(d => d.DeviceType == RedirectedDeviceType.Webcam);
            foreach (var device in messageDevice)
            {
                if (device.DeviceRedirectToRemote)
                    avPlugin.EnableUsbDevice(device.DeviceUniqueID);
                else
                    avPlugin.DisableUsbDevice(device.DeviceUniqueID);
            }

            // Only the first AudioIn entry is acted on; if the list has none, audio input is left
            // as it is.
            var microphoneDevice = deviceList.FirstOrDefault(d => d.DeviceType == RedirectedDeviceType.AudioIn);
            if (microphoneDevice != null)
            {
                if (microphoneDevice.DeviceRedirectToRemote)
                {
                    avPlugin.EnableAudioIn();
                }
                else
                {
                    avPlugin.DisableAudioIn();
                }
            }
        }
    }

    public bool CanInstallUsbDriver()
    {
        var avPlugin = _protocolManager.AVPlugin;
        if (avPlugin == null)
        {
            return false;
        }

        return avPlugin.CanInstallUsbDriver();
    }

    public bool CanUpdateUsbDriver()
    {
        var avPlugin = _protocolManager.AVPlugin;
        if (avPlugin == null)
        {
            return false;
        }

        return avPlugin.CanUpdateUsbDriver();
    }

    public async Task<bool> InstallUsbDriver()
    {
        var avPlugin = _protocolManager.AVPlugin;
        if (avPlugin == null)
        {
            return false;
        }

        return await avPlugin.InstallUsbDriver().ConfigureAwait(false);
    }
}
