/*
 * Fills the device dialog and sends the user's choices back. BeginUseCase loads the devices from
 * the gateway, presets where each one goes, then pushes the list and the driver install and update
 * flags to the output. UpdateDevicesState logs each choice and hands the whole list to the gateway
 * without waiting. Initialize should run before BeginUseCase so the log line can name the action.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.MenuUseCase;

namespace WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase
{
    // Lists the session's redirectable devices (webcams, microphone) and applies the user's local/remote choice.
    public class DesktopDeviceRedirectionPresenter : PresenterBase<IDesktopDeviceRedirectionPresenterOutput>, IDesktopDeviceRedirectionPresenterInput
    {
        private readonly IDesktopDeviceRedirectionGateway _gateway;
        /// <summary>
        /// Used only for the action name in the log; null until Initialize runs, which the
        /// null-conditional read tolerates.
        /// </summary>
        private ActionContext _actionContext;

        public DesktopDeviceRedirectionPresenter(IDesktopDeviceRedirectionGateway gateway)
        {
            _gateway = gateway;
        }

        public void Initialize(ActionContext actionContext)
        {
            _actionContext = actionContext;
        }

        public override async Task BeginUseCase()
        {
            var devices = await _gateway.GetDevices().ConfigureAwait(true);
            // A device that reports its redirection state starts on the side it is on now.
            foreach (var device in devices.Where(d => d.SupportsIsRedirected))
            {
                device.DeviceRedirectToRemote = device.IsRedirected;
            }
            Log.Info($"Devices dialog ({_actionContext?.ActionName}): {devices.Count} devices");
            Output.SetDeviceList(devices);
            Output.ShowDeviceDriverInstallUi(_gateway.CanInstallUsbDriver());
            Output.ShowDeviceDriverUpdateUi(_gateway.CanUpdateUsbDriver());
        }

        public void UpdateDevicesState(List<DeviceRedirectionDTO> deviceList, bool rememberDevicesState)
        {
            foreach (var device in deviceList)
            {
                Log.Info($"Device {device.DeviceFriendlyName} ({device.DeviceType}) redirected to remote: {device.DeviceRedirectToRemote}");
            }
            // Fire-and-forget, so the method returns before the gateway finishes. A failure is
            // only logged, by a continuation that runs just when the task faulted, so the user
            // sees no error.
            _ = _gateway.UpdateUSBDevicesStatus(deviceList, rememberDevicesState).ContinueWith(
                t => Log.Error($"Updating the device redirection failed: {t.Exception?.GetBaseException().Message}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
