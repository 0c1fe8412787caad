/*
 * Connects the DCV Cocoa client's webcam, microphone and playback controls to the IAVPlugin
 * interface. The constructor registers three key-value observers on the client, one each for
 * recording, playback and webcam status. Their callbacks set playback volume when playback starts,
 * switch the microphone on at the first recording start, and attach a webcam when webcam status
 * reaches Started. A webcam choice goes from SetVideoDevice to AttachWebcam, which first detaches
 * the current device. If the client still reports Streaming or Stopping after that, the device
 * name is kept in _requestedWebcamDeviceName and the webcam status callback attaches it later. USB
 * members report no support, and Dispose releases the observers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using DCVcocoabindings;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public class DcvAVPlugin : IAVPlugin
    {
        private DcvCocoaClient _dcvCocoaClient;
        /// <summary>
        /// Device this plugin last attached; cleared on detach, or by the status callback when it
        /// takes the name to attach the device again.
        /// </summary>
        public DcvCocoaWebcamDevice _attachedWebcam;
        private IDisposable? _audioStatusObserver;
        private IDisposable? _playbackStatusObserver;
        private IDisposable? _videoStatusObserver;
        /// <summary>
        /// Pending device name, set by the constructor or by a deferred AttachWebcam; read and
        /// cleared by OnVideoCurrentStatusChanged once webcam status is Started.
        /// </summary>
        private string? _requestedWebcamDeviceName;
        private bool _disposed;
        /// <summary>
        /// Limits the automatic microphone enable in OnAudioCurrentStatusChanged to the first
        /// Started notification.
        /// </summary>
        private bool _initSetting = true;

        public DcvAVPlugin(DcvCocoaClient dcvClient, string initialWebcamName)
        {
            _dcvCocoaClient = dcvClient ?? throw new ArgumentNullException(nameof(dcvClient));
            _requestedWebcamDeviceName = initialWebcamName;
            // The observers are kept in fields so Dispose can release them; with
            // NSKeyValueObservingOptions.New each callback reads only the new value.
            _audioStatusObserver = _dcvCocoaClient.AddObserver(
                "audio.recordingStatus",
                NSKeyValueObservingOptions.New,
                change => OnAudioCurrentStatusChanged(change));
            _playbackStatusObserver = dcvClient.AddObserver(
                "audio.playbackStatus",
                NSKeyValueObservingOptions.New,
                change => OnPlaybackStatusChanged(change));
            _videoStatusObserver = _dcvCocoaClient.AddObserver(
                "webcam.currentStatus",
                NSKeyValueObservingOptions.New,
                change => OnVideoCurrentStatusChanged(change));
        }        

        private void OnPlaybackStatusChanged(NSObservedChange change)
        {
            // The new status arrives as an NSNumber that holds the enum's unsigned raw value.
            DcvCocoaStreamingStatus newPlaybackStatus = (DcvCocoaStreamingStatus)((NSNumber)change.NewValue).UInt32Value;
            Log.Debug($"Audio playback status changed to: {newPlaybackStatus}");
            if(newPlaybackStatus == DcvCocoaStreamingStatus.Started)
            {
                // Full volume is set again each time playback reaches Started.
                Audio.PlaybackVolume = 1.0;
            }
        }

        private DcvCocoaWebcam? Webcam => _dcvCocoaClient?.Webcam;
        private DcvCocoaAudio? Audio => _dcvCocoaClient?.Audio;


        private void OnVideoCurrentStatusChanged(NSObservedChange change)
        {
            DcvCocoaStreamingStatus newStatus = (DcvCocoaStreamingStatus)((NSNumber)change.NewValue).UInt32Value;
            Log.Debug($"Webcam CurrentStatus changed to: {newStatus}");

            // With no attached device and no pending name, there is nothing to attach.
            if (_attachedWebcam == null && _requestedWebcamDeviceName == null)
            {
                return;
            }
            // An attach is tried only in the Started state; AttachWebcam defers while status is
            // Streaming or Stopping.
            if(Webcam?.CurrentStatus != DcvCocoaStreamingStatus.Started)
            {
                return; 
            }

            // The pending name is taken and cleared here, so a later notification does not try it
            // again; a name from _attachedWebcam takes precedence over it.
            string deviceName = _requestedWebcamDeviceName;
            _requestedWebcamDeviceName = null;

            if (_attachedWebcam != null)
            {
                // Back to started, the webcam is no longer attached: attach it again.
                deviceName = _attachedWebcam.Name;
                _attachedWebcam = null;
            }

            // The device is matched by name and then chosen by its invariant-culture Id string; if
            // no device has that name, nothing is attached and the pending name stays cleared.
            DcvCocoaWebcamDevice newSelectedDevice = Webcam?.Devices?.FirstOrDefault(d => d.Name == deviceName);

            if (newSelectedDevice != null)
            {
                SetVideoDevice(newSelectedDevice.Id.ToString(CultureInfo.InvariantCulture));
            }
        }

        public Task<IEnumerable<PluginDevice>> GetVideoDevices()
        {
            var devices = new List<PluginDevice>();
            // A webcam that has not started gives an empty list; a null Webcam falls through to an
            // empty enumeration.
            if (Webcam?.CurrentStatus == DcvCocoaStreamingStatus.NotStarted)
            {
                return Task.FromResult<IEnumerable<PluginDevice>>(devices);
            }

            devices = (Webcam?.Devices ?? Enumerable.Empty<DcvCocoaWebcamDevice>())
                .Select(d => new PluginDevice(d.Id.ToString(CultureInfo.InvariantCulture), d.Name))
                .ToList();

            IEnumerable<string> logDevices = devices.Select(p => p.Id + " : " + p.Name);
            Log.Debug("Viedeo device list: [" + string.Join(",", logDevices) + "]");
            return Task.FromResult<IEnumerable<PluginDevice>>(devices);
        }

        public bool SetVideoDevice(string deviceId)
        {
            try
            {
                // A null or empty id means no webcam: the current one is detached and success is
                // reported.
                if (string.IsNullOrEmpty(deviceId))
                {
                    DetachCurrentWebcam();
                    return true;
                }
                // Choosing the device that is already attached returns true without a detach or
                // attach. A non-numeric id makes uint.Parse throw an exception that the catch
                // below does not handle.
                if(_attachedWebcam != null && _attachedWebcam.Id == uint.Parse(deviceId, CultureInfo.InvariantCulture))
                {
                    return true; 
                }
                DcvCocoaWebcamDevice device = Webcam?.Devices?
                        .FirstOrDefault(d => d.Id == uint.Parse(deviceId, CultureInfo.InvariantCulture));
                // True covers both an immediate attach and one AttachWebcam deferred; false means
                // no device has that id.
                if (device != null)
                {
                    AttachWebcam(device);
                    return true;
                }
            }
            catch(InvalidOperationException ex)
            {
                    // An InvalidOperationException is logged and becomes a false result.
                    Log.Error($"Attempted to set video-in device {deviceId} where device already shared.", ex);
            }
            return false;
        }

        /// <summary>
        /// Streaming or Stopping count as attached; Started counts as free to attach.
        /// </summary>
        private bool IsAnyWebcamAttached()
        {
            return _dcvCocoaClient.Webcam?.CurrentStatus == DcvCocoaStreamingStatus.Streaming ||
                   _dcvCocoaClient.Webcam?.CurrentStatus == DcvCocoaStreamingStatus.Stopping;
        }

        private void DetachCurrentWebcam()
        {
            if (!IsAnyWebcamAttached())
            {
                Log.Debug("Webcam is not attached. Cannot detach anything.");
                return;
            }

            Log.Debug($"Detching webcam device {_attachedWebcam?.Id}: {_attachedWebcam?.Name} ...");
            Webcam?.Detach();
            Log.Debug($"Webcam device {_attachedWebcam?.Id}: {_attachedWebcam?.Name} detached.");
            // _attachedWebcam is cleared only on this path, after Detach returns.
            _attachedWebcam = null;
        }

        private void AttachWebcam(DcvCocoaWebcamDevice selectedDevice)
        {
            // If the status still reads Streaming or Stopping after the detach, the name is saved
            // and the status callback attaches it once Started is reported.
            DetachCurrentWebcam();
            if (IsAnyWebcamAttached())
            {
                Log.Debug("Webcam cannot be attached yet. Saving request until status becomes available...");
                _requestedWebcamDeviceName = selectedDevice.Name;
                return;
            }

            Log.Debug($"Attaching webcam device {selectedDevice?.Id}: {selectedDevice?.Name}");
            Webcam.Attach(selectedDevice);
            _attachedWebcam = selectedDevice;
            Log.Debug($"Webcam device {_attachedWebcam?.Id} : {_attachedWebcam?.Name} attached");
            // The pending request is cleared so a later Started notification does not attach a
            // different device.
            _requestedWebcamDeviceName = null;
        }

        private void OnAudioCurrentStatusChanged(NSObservedChange change)
        {
            DcvCocoaStreamingStatus newStatus = (DcvCocoaStreamingStatus)((NSNumber)change.NewValue).UInt32Value;
            Log.Debug($"Audio recording status changed to: {newStatus}");
            // Only the first Started notification enables the microphone; later recording restarts
            // leave it unchanged.
            if(newStatus == DcvCocoaStreamingStatus.Started && _initSetting) 
            {
                EnableAudioIn();
                _initSetting = false;
            }
        }

        public bool SupportsAudioInModification()
        {
            // Audio-in can be changed when recording is Started, which is the only state
            // EnableAudioIn acts on, or already enabled (Stopping or Streaming).
            return _dcvCocoaClient.Audio.RecordingStatus == DcvCocoaStreamingStatus.Started ||
                IsAudioInEnabled();
        }

        public bool IsAudioInEnabled()
        {
            return Audio.RecordingStatus == DcvCocoaStreamingStatus.Stopping ||
                   Audio.RecordingStatus == DcvCocoaStreamingStatus.Streaming;
        }

        public void EnableAudioIn()
        {
            // In any state other than Started the request is only logged.
            if (Audio.RecordingStatus != DcvCocoaStreamingStatus.Started)
            {
                Log.Info($"Audio-in is {Audio.RecordingStatus}. Ignoring request to enable audio.");
                return;
            }
            Log.Info("Enabling Audio-In");
            Audio.Microphone = true;
        }

        public void DisableAudioIn()
        {
            if (!IsAudioInEnabled())
            {
                Log.Info($"Audio-in is {Audio.RecordingStatus}. Ignoring request to disable audio.");
            }

            Log.Debug("Disabling audio-in");
            Audio.Microphone = false;
        }
        
        /// <summary>
        /// USB devices are not supported here: these members report false or return an empty
        /// result.
        /// </summary>
        public bool CanInstallUsbDriver()
        {
            return false;
        }
        
        public bool DisableUsbDevice(string deviceName)
        {
            return false;
        }

        public bool EnableUsbDevice(string deviceName)
        {
            return false;
        }

        public IEnumerable<UsbDevice> GetUsbDevices()
        {
            return Enumerable.Empty<UsbDevice>();
        }

        public Task<bool> InstallUsbDriver()
        {
            return Task.FromResult(false);
        }

        public bool CanUpdateUsbDriver()
        {
            return false;
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed stops a second call from running again; observers are released only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (_disposed)
                return;

            if (disposing)
            {
                _audioStatusObserver?.Dispose();
                _videoStatusObserver?.Dispose();
                _playbackStatusObserver?.Dispose();
            }

            _disposed = true;
        }
    }
}
