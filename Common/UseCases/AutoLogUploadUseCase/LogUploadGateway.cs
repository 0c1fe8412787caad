/*
 * Uploads finished log files one at a time as JSON posts and renames each file the service
 * accepts. UploadLogsAsync first checks the user's setting and that the log folder exists, then
 * walks the folder's .log files. The first refused or failed upload ends the pass, so the
 * remaining files wait for a later call.
 */
using Newtonsoft.Json;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase
{
    // With diagnostic logging on, sends each finished log file once to the WorkSpaces service of the current region,
    // under the device id; a sent file is renamed to *.sent.log and cleaned up like the others.
    public class LogUploadGateway
    {
        private const string SentSuffix = ".sent.log";
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IDevice _device;

        public LogUploadGateway(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor, IDevice device)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
            _device = device;
        }

        public async Task UploadLogsAsync()
        {
            if (!_settingsInteractor.GetUserSettings().IsAutoLogUploadEnabled || !Directory.Exists(_device.LogFolder))
            {
                return;
            }
            // Files ending in .sent.log also match *.log, so they are filtered out here; comparing
            // with Log.LogFilePath leaves the file the logger is still writing alone.
            foreach (var file in Directory.GetFiles(_device.LogFolder, "*.log").Where(f => !f.EndsWith(SentSuffix) && f != Log.LogFilePath))
            {
                try
                {
                    // The whole file is read into memory and sent as the Content string, next to
                    // the device id and the bare file name.
                    var json = JsonConvert.SerializeObject(new { DeviceId = _device.GetDeviceUUID(), FileName = Path.GetFileName(file), Content = File.ReadAllText(file) });
                    var reply = await _httpClientAdapterFactory.PostJsonAsync(_settingsInteractor.GetProxySettings(), _settingsInteractor.GetCurrentRegion(),
                        "logs/upload", json, Timeout).ConfigureAwait(false);
                    if (!reply.IsSuccessStatusCode)
                    {
                        Log.Warning("Log upload of {0} refused: {1}", Path.GetFileName(file), (int)reply.StatusCode);
                        return;
                    }
                    // ChangeExtension with null drops .log, so app.log becomes app.sent.log. The
                    // rename comes only after a success reply, so a refused or failed file keeps
                    // its name and is tried again next time.
                    File.Move(file, Path.ChangeExtension(file, null) + SentSuffix);
                    Log.Info("Uploaded log file {0}", Path.GetFileName(file));
                }
                catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is IOException || e is UnauthorizedAccessException)
                {
                    // Only these network, timeout and file access errors are logged and end the
                    // pass; any other exception reaches the caller.
                    Log.Warning("Log upload of {0} failed: {1}", Path.GetFileName(file), e.Message);
                    return;
                }
            }
        }
    }
}
