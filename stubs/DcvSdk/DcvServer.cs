// Stand-in for the native DCV SDK: the native side of the generated classes and a simulated server that plays the current session.
// No network: a client with a host, a port and a token connects. Completion, disconnection and channel callbacks arrive on a
// background thread; key-value changes, idle warnings and WebAuthn requests on the main thread. The console drives it with `dcv …`.
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using ApiDefinitions;
using AppKit;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace DCVcocoabindings
{
    public static class DcvServer
    {
        const int RoundTripMs = 200;
        const string Usage = "dcv: disconnect REASON | idle SECONDS | webauthn touch|pin|pinsetup|confirm|select|complete ARGS | channel NAMESPACE/NAME TEXT | layout WxH[+X+Y] ...";

        public static DcvCocoaClient Current { get; private set; }

        [ModuleInitializer]
        internal static void Load()
        {
            Messaging.AddMethod("DcvCocoaProbeEndpoint", "initWith:transportType:", (self, args) => Init(self, args, "targetHost", "transportType"));
            Messaging.AddMethod("DcvCocoaDisplayHead", "initWith:isPrimary:x:y:width:height:dpi:", (self, args) => Init(self, args, "name", "isPrimary", "x", "y", "width", "height", "dpi"));
            Messaging.AddMethod("DcvCocoaDisplay", "requestLayout:", RequestLayout);
            Messaging.AddMethod("DcvCocoaDisplay", "map:error:", Map);
            Messaging.AddMethod("DcvCocoaAudio", "setMicrophone:", SetMicrophone);
            StandInConsole.Register("dcv", Command);
        }

        public static bool Disconnect(DcvCocoaDisconnectionReason reason) => Current is { } client && Disconnect(client, reason);

        // The server warns that it disconnects an idle session in so many seconds; 0 withdraws the warning.
        public static bool IdleWarning(int secondsLeft)
        {
            var client = Current;
            var handler = client?.IdleWarningHandler;
            if (handler != null)
            {
                client.InvokeOnMainThread(() => handler(secondsLeft > 0 ? (NSDate)DateTime.UtcNow.AddSeconds(secondsLeft) : null));
            }
            return handler != null;
        }

        public static bool WebauthnRequest(string request, params string[] args) => Current is { } client && client.Webauthn.Request(request, args);

        public static bool ChannelMessage(string channelNamespace, string name, byte[] message)
        {
            var handler = Current?.CustomChannels?.FirstOrDefault(c => c.Namespace == channelNamespace && c.Name == name)?.MessageHandler;
            if (handler != null)
            {
                Task.Run(() => handler(NSData.FromArray(message)));
            }
            return handler != null;
        }

        public static bool Layout(params DcvCocoaDisplayHead[] heads)
        {
            if (Current is { } client)
            {
                SetLayout(client, new DcvCocoaDisplayLayout(heads));
            }
            return Current != null;
        }

        internal static void Connect(DcvCocoaClient client, DcvCocoaSessionTarget target, DcvCocoaCompletionHandler completion)
        {
            Task.Run(async () =>
            {
                await Task.Delay(RoundTripMs);
                var endpoint = $"{client.ServerHost}:{client.ServerPort}";
                var error = string.IsNullOrEmpty(client.ServerHost) || client.ServerPort == 0 ? DcvCocoaConnectionErrorCode.ConnectionFailed
                    : string.IsNullOrEmpty(target?.AuthToken) ? DcvCocoaConnectionErrorCode.AuthenticationError
                    : (DcvCocoaConnectionErrorCode?)null;
                if (error is { } code)
                {
                    DcvCocoa.Log(DcvCocoaLogLevel.Error, $"Connection to {endpoint} failed: {code}");
                    completion(new NSError(new NSString("DcvCocoaConnectionErrorDomain"), (nint)(uint)code,
                        new NSDictionary(NSError.LocalizedDescriptionKey, $"Cannot connect to {endpoint}: {code}")));
                    return;
                }
                var statistics = new DcvCocoaConnectionStats();
                // These statistics are fixed numbers written once when the stub connects. The DCV
                // SDK instead reports values measured on the live connection.
                Set(statistics, "latency", 20L);
                Set(statistics, "fps", 30u);
                Set(statistics, "connectToFirstFrameDuration", (long)RoundTripMs);
                client.Info.Statistics = statistics;
                client.Info.TransportType = client.TransportSelection == DcvCocoaTransportSelection.Quic ? DcvCocoaTransportType.WEBTRANSPORT : DcvCocoaTransportType.WEBSOCKET;
                client.Info.ServerExtensionData = $"{{\"reconnectInfo\":{{\"reconnectEnabled\":true,\"reconnectTimeout\":300,\"reconnectToken\":\"{Guid.NewGuid():N}\"}}}}";
                Current = client;
                Print($"session {target.SessionId} connected on {endpoint} ({client.TransportSelection})");
                completion(null);
                client.SetStatus(DcvCocoaClientStatus.Streaming);
                SetRecordingStatus(client, DcvCocoaStreamingStatus.Started);
            });
        }

        internal static bool Disconnect(DcvCocoaClient client, DcvCocoaDisconnectionReason reason)
        {
            if (Current == client)
            {
                Current = null;
            }
            var handler = client.TakeDisconnectionHandler();
            Task.Run(() =>
            {
                client.SetStatus(DcvCocoaClientStatus.Disconnected);
                Print($"session disconnected: {reason}");
                handler?.Invoke(reason);
            });
            return true;
        }

        internal static void Print(string message)
        {
            Console.WriteLine("dcv: " + message);
            DcvCocoa.Log(DcvCocoaLogLevel.Information, message);
        }

        static void Set(NSObject target, string key, object value) => target.SetValueForKey(NSObject.FromObject(value), new NSString(key));

        static void SetLayout(DcvCocoaClient client, DcvCocoaDisplayLayout layout) => client.InvokeOnMainThread(() =>
        {
            client.Display.SetValueForKey(layout, new NSString("layout"));
            client.DidChangeValue("display.layout");
        });

        // The server offers a microphone channel: it streams while the client has the microphone on.
        static object SetMicrophone(NSObject audio, object[] args)
        {
            var on = Convert.ToBoolean(args[0]);
            Set(audio, "microphone", on);
            if (Current is { } client && client.Audio == audio)
            {
                Print($"microphone {(on ? "on" : "off")}");
                SetRecordingStatus(client, on ? DcvCocoaStreamingStatus.Streaming : DcvCocoaStreamingStatus.Started);
            }
            return null;
        }

        static void SetRecordingStatus(DcvCocoaClient client, DcvCocoaStreamingStatus status) => client.InvokeOnMainThread(() =>
        {
            Set(client.Audio, "recordingStatus", (uint)status);
            client.DidChangeValue("audio.recordingStatus");
        });

        static object Init(NSObject self, object[] args, params string[] keys)
        {
            for (var i = 0; i < keys.Length; i++)
            {
                Set(self, keys[i], args[i] is NativeHandle handle ? NSString.FromHandle(handle) : args[i]);
            }
            return self;
        }

        // The server answers a layout request with the layout it now streams: the one asked for.
        static object RequestLayout(NSObject display, object[] args)
        {
            var heads = Runtime.GetNSObject<DcvCocoaDisplayLayout>((NativeHandle)args[0]).Heads;
            DcvCocoa.Log(DcvCocoaLogLevel.Debug, "Layout requested: " + string.Join(" ", heads.Select(h => $"{h.Width}x{h.Height}+{h.X}+{h.Y}")));
            if (Current is { } client && client.Display == display)
            {
                Task.Delay(RoundTripMs).ContinueWith(_ => SetLayout(client, new DcvCocoaDisplayLayout(heads)));
            }
            return null;
        }

        static unsafe object Map(NSObject display, object[] args)
        {
            var heads = ((DcvCocoaDisplay)display).Layout?.Heads ?? Array.Empty<DcvCocoaDisplayHead>();
            var unknown = CFArray.ArrayFromHandle<DcvCocoaDisplayMapping>((NativeHandle)args[0]).FirstOrDefault(m => m.HeadIndex >= heads.Length);
            if (unknown != null)
            {
                var error = new NSError(new NSString("DcvCocoaDisplayErrorDomain"), 0,
                    new NSDictionary(NSError.LocalizedDescriptionKey, $"The layout has no head {unknown.HeadIndex}"));
                *(NativeHandle*)(IntPtr)args[1] = error.Handle;
            }
            return unknown == null;
        }

        static void Command(string[] words)
        {
            if (words.Length > 0 && words[0].Equals("dcv", StringComparison.OrdinalIgnoreCase))
            {
                words = words[1..];
            }
            if (Current == null)
            {
                Console.WriteLine("dcv: no session");
                return;
            }
            var done = words.Length > 1 && words[0].ToLowerInvariant() switch
            {
                "disconnect" => words.Length == 2 && Enum.TryParse(words[1], true, out DcvCocoaDisconnectionReason reason) && Disconnect(reason),
                "idle" => words.Length == 2 && int.TryParse(words[1], out var seconds) && IdleWarning(seconds),
                "webauthn" => WebauthnRequest(words[1], words[2..]),
                "channel" => words.Length > 2 && words[1].Split('/') is [var ns, var name]
                    && ChannelMessage(ns, name, Encoding.UTF8.GetBytes(string.Join(" ", words[2..]))),
                "layout" => words[1..].Select(Head).ToArray() is var heads && heads.All(h => h != null) && Layout(heads),
                _ => false,
            };
            if (!done)
            {
                Console.WriteLine(Usage);
            }
        }

        static DcvCocoaDisplayHead Head(string text, int index)
        {
            var match = Regex.Match(text, @"^(\d+)x(\d+)(?:\+(\d+)\+(\d+))?$");
            uint Part(int group) => match.Groups[group].Success ? uint.Parse(match.Groups[group].Value) : 0;
            return match.Success ? new DcvCocoaDisplayHead($"screen{index}", index == 0, Part(3), Part(4), Part(1), Part(2), 96) : null;
        }
    }
}
