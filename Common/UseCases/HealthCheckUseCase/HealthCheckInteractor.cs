/*
 * Runs the connection health check against the current region, or the default region when none is
 * set, and turns the results into seven statuses. CheckAsync probes in sequence: it checks local
 * network availability, requests the region's connectivity URL and then its health URL, and makes
 * a second, timed health request only when the service answered. It then tries a TCP connection
 * and a UDP exchange on the streaming port of the endpoint host. Start marks all seven statuses in
 * progress and runs the check in the background. Statuses is replaced with a new list rather than
 * changed in place.
 */
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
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
    // TCP, UDP (the streaming port of the region's host), round trip time, general.
    public class HealthCheckInteractor : IHealthCheckInteractor
    {
        /// <summary>
        /// A round trip under 100 ms is Success, 100 to 249 ms is Warning, and 250 ms or more is
        /// Failure.
        /// </summary>
        private const int HealthyRoundTripMs = 100;
        private const int UsableRoundTripMs = 250;
        /// <summary>
        /// Applies to each probe separately. Up to five probes run in sequence, so a run where
        /// every probe hangs can take about five times this long.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Read once, when the type is first used. An unset or non-numeric variable falls back to
        /// 4172.
        /// </summary>
        private static readonly int StreamingPort = int.TryParse(Environment.GetEnvironmentVariable("WORKSPACES_STREAMING_PORT"), out int port) ? port : 4172;

        private readonly IHttpClientAdapterFactory _httpClientAdapterFactory;
        private readonly ISettingsInteractor _settingsInteractor;

        public HealthCheckInteractor(IHttpClientAdapterFactory httpClientAdapterFactory, ISettingsInteractor settingsInteractor)
        {
            _httpClientAdapterFactory = httpClientAdapterFactory;
            _settingsInteractor = settingsInteractor;
        }

        /// <summary>
        /// Seven entries in the order listed on the class; all are Idle until Start or CheckAsync
        /// replaces the list.
        /// </summary>
        public IReadOnlyList<HealthCheckResultType> Statuses { get; private set; } =
            Enumerable.Repeat(HealthCheckResultType.Idle, 7).ToList();

        public long RoundTripTime { get; private set; }

        /// <summary>
        /// Evaluated on every read, so each run picks up the region current at that moment.
        /// </summary>
        public Region Region => _settingsInteractor.GetCurrentRegion() ?? Regions.DefaultRegion;

        public void Start()
        {
            Statuses = Enumerable.Repeat(HealthCheckResultType.InProgress, 7).ToList();
            // Not awaited, so Start returns at once and callers see the results only by reading
            // Statuses later.
            _ = Task.Run(CheckAsync);
        }

        public async Task<IReadOnlyList<HealthCheckResultType>> CheckAsync()
        {
            var network = NetworkInterface.GetIsNetworkAvailable() ? HealthCheckResultType.Success : HealthCheckResultType.Failure;
            var roundTrip = HealthCheckResultType.Unavailable;
            // Reset so that a run where the service check fails reports 0 ms rather than the
            // previous run's value.
            RoundTripTime = 0;
            var region = Region;
            // The relative paths resolve against Endpoint by the usual Uri rules. The region name
            // is escaped for the query string.
            var health = new Uri(region.Endpoint, "health?region=" + Uri.EscapeDataString(region.Name));
            // One client serves every HTTP probe and is disposed when CheckAsync ends.
            using var client = _httpClientAdapterFactory.Create(_settingsInteractor.GetProxySettings());
            // ProbeAsync returns -1 on any handled failure, so a value of 0 or more means a
            // success status arrived within the timeout.
            var internet = await ProbeAsync(client, new Uri(region.Endpoint, "connectivity")).ConfigureAwait(false) >= 0
                ? HealthCheckResultType.Success : HealthCheckResultType.Failure;
            var service = await ProbeAsync(client, health).ConfigureAwait(false) >= 0
                ? HealthCheckResultType.Success : HealthCheckResultType.Failure;
            if (service == HealthCheckResultType.Success)
            {
                // Timed on the connection the service check opened, as streaming would see it.
                RoundTripTime = await ProbeAsync(client, health).ConfigureAwait(false);
                // Example: 80 ms gives Success, 180 gives Warning and 300 gives Failure. A failed
                // second request gives -1, which also gives Failure.
                roundTrip = RoundTripTime < 0 ? HealthCheckResultType.Failure
                    : RoundTripTime < HealthyRoundTripMs ? HealthCheckResultType.Success
                    : RoundTripTime < UsableRoundTripMs ? HealthCheckResultType.Warning
                    : HealthCheckResultType.Failure;
            }

            // The socket probes run even when the service check failed, one after the other.
            bool tcp = await ProbeStreamingPortAsync(region.Endpoint.DnsSafeHost, ProtocolType.Tcp).ConfigureAwait(false);
            bool udp = await ProbeStreamingPortAsync(region.Endpoint.DnsSafeHost, ProtocolType.Udp).ConfigureAwait(false);
            // General depends only on the service and the round trip. Service down gives
            // ServiceUnavailable, a round-trip Success gives Healthy, and anything else gives
            // PoorlyAffected. TCP and UDP don't affect it.
            var general = service != HealthCheckResultType.Success ? HealthCheckResultType.ServiceUnavailable
                : roundTrip == HealthCheckResultType.Success ? HealthCheckResultType.Healthy
                : HealthCheckResultType.PoorlyAffected;
            // When only the other protocol worked, the failed slot says so: TCP down with UDP up
            // puts FailureWithTcp in the TCP slot, and the reverse puts FailureWithUdp in the UDP
            // slot. Both down gives Failure in each.
            Statuses = new List<HealthCheckResultType>
            {
                network, internet, service,
                tcp ? HealthCheckResultType.Success : udp ? HealthCheckResultType.FailureWithTcp : HealthCheckResultType.Failure,
                udp ? HealthCheckResultType.Success : tcp ? HealthCheckResultType.FailureWithUdp : HealthCheckResultType.Failure,
                roundTrip, general
            };
            Log.Info("Health check of {0}: {1} (round trip {2} ms)", health, general, RoundTripTime);
            return Statuses;
        }

        // The milliseconds a successful answer took, or -1.
        private static async Task<long> ProbeAsync(IHttpClientAdapter client, Uri uri)
        {
            try
            {
                using var cancellation = new CancellationTokenSource(Timeout);
                var stopwatch = Stopwatch.StartNew();
                // A non-success status counts as a failure, like an exception does; the response
                // is disposed either way.
                using var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, uri), cancellation.Token).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? stopwatch.ElapsedMilliseconds : -1;
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                Log.Warning("Health check of {0} failed: {1}", uri, e.Message);
                return -1;
            }
        }

        // TCP: a connection opens; UDP: a probe comes back.
        private static async Task<bool> ProbeStreamingPortAsync(string host, ProtocolType protocol)
        {
            try
            {
                using var cancellation = new CancellationTokenSource(Timeout);
                using var socket = new Socket(protocol == ProtocolType.Tcp ? SocketType.Stream : SocketType.Dgram, protocol);
                // For UDP, connecting only sets the default remote address, so reachability is
                // shown by a reply to the one-byte probe.
                await socket.ConnectAsync(host, StreamingPort, cancellation.Token).ConfigureAwait(false);
                if (protocol == ProtocolType.Udp)
                {
                    await socket.SendAsync(new byte[] { 1 }, SocketFlags.None, cancellation.Token).ConfigureAwait(false);
                    // Waits until a datagram arrives or the timeout cancels the receive.
                    await socket.ReceiveAsync(new byte[1], SocketFlags.None, cancellation.Token).ConfigureAwait(false);
                }
                return true;
            }
            catch (Exception e) when (e is SocketException || e is OperationCanceledException)
            {
                Log.Warning("Health check of {0} port {1} on {2} failed: {3}", protocol, StreamingPort, host, e.Message);
                return false;
            }
        }
    }
}
