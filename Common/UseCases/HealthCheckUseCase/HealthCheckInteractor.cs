using System.Diagnostics;
using System.Net.NetworkInformation;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    public interface IHealthCheckInteractor
    {
        void Start();
    }

    // Statuses in the order the health check page shows them: network, internet, WorkSpaces service,
    // TCP, UDP (gateways known only in session), round trip time, general.
    public class HealthCheckInteractor : IHealthCheckInteractor
    {
        private const int HealthyRoundTripMs = 100;
        private const int UsableRoundTripMs = 250;
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;

        public HealthCheckInteractor(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
        }

        public IReadOnlyList<HealthCheckResultType> Statuses { get; private set; } =
            Enumerable.Repeat(HealthCheckResultType.Idle, 7).ToList();

        public long RoundTripTime { get; private set; }

        public void Start()
        {
            Statuses = Enumerable.Repeat(HealthCheckResultType.InProgress, 7).ToList();
            _ = Task.Run(CheckAsync);
        }

        private async Task CheckAsync()
        {
            var network = NetworkInterface.GetIsNetworkAvailable() ? HealthCheckResultType.Success : HealthCheckResultType.Failure;
            var service = HealthCheckResultType.Failure;
            var roundTrip = HealthCheckResultType.Unavailable;
            var region = _settingsInteractor.GetCurrentRegion() ?? Regions.DefaultRegion;
            var uri = new Uri(region.Endpoint, "health");
            try
            {
                using var client = _httpClientAdapterFactory.Create(_settingsInteractor.GetProxySettings());
                using var cancellation = new CancellationTokenSource(Timeout);
                var stopwatch = Stopwatch.StartNew();
                using var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, uri), cancellation.Token).ConfigureAwait(false);
                RoundTripTime = stopwatch.ElapsedMilliseconds;
                if (response.IsSuccessStatusCode)
                {
                    service = HealthCheckResultType.Success;
                    roundTrip = RoundTripTime < HealthyRoundTripMs ? HealthCheckResultType.Success
                        : RoundTripTime < UsableRoundTripMs ? HealthCheckResultType.Warning
                        : HealthCheckResultType.Failure;
                }
            }
            catch (Exception e)
            {
                Log.Warning("Health check of {0} failed: {1}", uri, e.Message);
            }

            var general = service != HealthCheckResultType.Success ? HealthCheckResultType.ServiceUnavailable
                : roundTrip == HealthCheckResultType.Success ? HealthCheckResultType.Healthy
                : HealthCheckResultType.PoorlyAffected;
            Statuses = new List<HealthCheckResultType>
            {
                network, HealthCheckResultType.Unavailable, service, HealthCheckResultType.Unavailable,
                HealthCheckResultType.Unavailable, roundTrip, general
            };
            Log.Info("Health check of {0}: {1} (round trip {2} ms)", uri, general, RoundTripTime);
        }
    }
}
