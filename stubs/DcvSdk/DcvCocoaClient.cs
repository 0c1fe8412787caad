// Stand-in for the native DCV SDK: the client of one session, connected by the simulated server (DcvServer).
using Foundation;

namespace DCVcocoabindings
{
    [Register("DcvCocoaClient", true)]
    public class DcvCocoaClient : NSObject
    {
        DcvCocoaDisconnectionHandler _disconnectionHandler;

        public DcvCocoaClient(string name, string host, ushort webPort, ushort quicPort, DcvCocoaTransportSelection transportSelection,
            DcvCocoaProxyConfig proxy, string webUrlPath, string alpnVersions, string certificateStore, nuint logQuicStatsPeriodMs)
        {
            ServerHost = host;
            TransportSelection = transportSelection;
            ServerPort = transportSelection == DcvCocoaTransportSelection.Quic ? quicPort : webPort;
        }

        internal string ServerHost { get; }

        internal ushort ServerPort { get; }

        internal DcvCocoaTransportSelection TransportSelection { get; }

        internal DcvCocoaIdleWarningNotificationHandler IdleWarningHandler { get; private set; }

        public DcvCocoaClientStatus Status { get; private set; }

        public DcvCocoaCustomChannel[] CustomChannels { get; set; }

        public bool EnableTimezoneRedirection
        {
            get => Timezone.RedirectionEnabled;
            set => Timezone.RedirectionEnabled = value;
        }

        public string ExtensionData { get; set; }

        public DcvCocoaInfo Info { get; } = new DcvCocoaInfo();

        public DcvCocoaDisplay Display { get; } = new DcvCocoaDisplay();

        public DcvCocoaKeyboard Keyboard { get; } = new DcvCocoaKeyboard();

        public DcvCocoaPointer Pointer { get; } = new DcvCocoaPointer();

        public DcvCocoaSmartcard Smartcard { get; } = new DcvCocoaSmartcard();

        public DcvCocoaTimezone Timezone { get; } = new DcvCocoaTimezone();

        public DcvCocoaWebauthn Webauthn { get; } = new DcvCocoaWebauthn();

        public DcvCocoaWebcam Webcam { get; } = new DcvCocoaWebcam();

        public DcvCocoaAudio Audio { get; } = new DcvCocoaAudio();

        public void ConnectAsync(DcvCocoaSessionTarget sessionTarget, string extensionData, NSDictionary metadata,
            DcvCocoaDisconnectionHandler disconnectionHandler, DcvCocoaCompletionHandler completionHandler)
        {
            ExtensionData = extensionData;
            _disconnectionHandler = disconnectionHandler;
            DcvServer.Connect(this, sessionTarget, completionHandler);
        }

        public void Disconnect() => DcvServer.Disconnect(this, DcvCocoaDisconnectionReason.UserDisconnected);

        public void RegisterIdleWarningHandler(DcvCocoaIdleWarningNotificationHandler handler) => IdleWarningHandler = handler;

        internal DcvCocoaDisconnectionHandler TakeDisconnectionHandler() => Interlocked.Exchange(ref _disconnectionHandler, null);

        // Key-value observers hear of status changes on the main thread.
        internal void SetStatus(DcvCocoaClientStatus status) => InvokeOnMainThread(() =>
        {
            Status = status;
            DidChangeValue("status");
        });
    }

    [Register("DcvCocoaSessionTarget", true)]
    public class DcvCocoaSessionTarget : NSObject
    {
        public string AuthToken { get; set; }

        public string SessionId { get; set; }
    }

    [Register("DcvCocoaInfo", true)]
    public class DcvCocoaInfo : NSObject
    {
        public string ServerExtensionData { get; internal set; }

        public DcvCocoaConnectionStats Statistics { get; internal set; }

        public DcvCocoaTransportType TransportType { get; internal set; }
    }
}
