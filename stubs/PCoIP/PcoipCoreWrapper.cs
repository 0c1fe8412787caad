// Stand-in for the SWIG-generated PCoIP SDK binding (WorkSpacesClient.Binding.macOS.PCoIP): the functions PcoipProtocolAdapter calls, over a session simulator that connects to nothing and streams no pixels.
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Binding.macOS.PCoIP
{
    public static class PcoipCoreWrapper
    {
        private static readonly object _lock = new object();
        private static readonly Stopwatch _sinceConnect = new Stopwatch();
        private static Task _callbacks = Task.CompletedTask;
        private static CsCallback_pcoip_client_connection_state_callback _connectionStateCallback;
        private static IntPtr _connectionStateArg;
        private static CsCallback_pcoip_client_display_topology_callback2 _topologyCallback;
        private static IntPtr _topologyArg;
        private static CsCallback_pcoip_client_keyboard_state_callback _keyboardStateCallback;
        private static IntPtr _keyboardStateArg;
        private static CsCallback_pcoip_client_cursor_callback _cursorCallback;
        private static IntPtr _cursorArg;
        private static string _logFile;
        private static bool _inSession;
        private static long? _ssigTime;
        private static long? _streamingTime;

        [ModuleInitializer]
        internal static void RegisterConsoleCommands() => AppKit.StandInConsole.Register("pcoip", OnConsoleCommand);

        public static void pcoip_client_log_init(string filename, string folder, ProtocolLogLevel level)
        {
            Directory.CreateDirectory(folder);
            _logFile = Path.Combine(folder, filename + ".log");
            Trace($"log started at level {level}");
        }

        public static void pcoip_client_log_level_set(ProtocolLogLevel level) => Trace($"log level {level}");

        public static void pcoip_client_log_set_session_log_id(string session_log_id) => Trace($"session log id {session_log_id}");

        public static void pcoip_client_init(PcoipClientInitData init_data) => Trace($"init, feature flags {init_data.feature_flags}");

        public static void pcoip_client_connection_state_callback_register(CsCallback_pcoip_client_connection_state_callback callback, IntPtr user_arg)
        {
            _connectionStateCallback = callback;
            _connectionStateArg = user_arg;
        }

        public static void pcoip_client_display_topology_callback_register(CsCallback_pcoip_client_display_topology_callback2 callback, IntPtr user_arg)
        {
            _topologyCallback = callback;
            _topologyArg = user_arg;
        }

        public static void pcoip_client_keyboard_state_callback_register(CsCallback_pcoip_client_keyboard_state_callback callback, IntPtr user_arg)
        {
            _keyboardStateCallback = callback;
            _keyboardStateArg = user_arg;
        }

        public static void pcoip_client_cursor_callback_register(CsCallback_pcoip_client_cursor_callback callback, IntPtr user_arg)
        {
            _cursorCallback = callback;
            _cursorArg = user_arg;
        }

        public static void pcoip_client_connect(sPCOIP_CLIENT_TARGET target, sPCOIP_CLIENT_ALT_TARGETS alt_targets, sPCOIP_CLIENT_GATEWAY_TICKET ticket, int connect_flags)
        {
            Trace($"connect to {target.ip_addr}:{target.port} session {target.session_id} sni {target.sni}");
            _inSession = true;
            _ssigTime = _streamingTime = null;
            _sinceConnect.Restart();
            ReportState(PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTING);
            if (string.IsNullOrEmpty(target.ip_addr) || !ushort.TryParse(target.port, out var port) || port == 0 || string.IsNullOrEmpty(target.connect_tag))
            {
                Trace("no host, port or connect tag: the connection fails");
                Disconnect(ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_SERVER_CONNECT);
                return;
            }
            Post(() =>
            {
                _ssigTime = _sinceConnect.ElapsedMilliseconds;
                Print($"session {target.session_id} connected to {target.ip_addr}:{port} (SNI {target.sni})");
            });
            ReportState(PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTED);
        }

        public static void pcoip_client_disconnect()
        {
            Trace("disconnect requested by the client");
            Disconnect(ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_UNKNOWN);
        }

        public static void pcoip_client_exit()
        {
            Trace("exit");
            _connectionStateCallback = null;
            _topologyCallback = null;
            _keyboardStateCallback = null;
            _cursorCallback = null;
        }

        // The simulated agent accepts the requested layout as it is.
        public static void pcoip_client_display_topology_request(uint num_displays, sPCOIP_CLIENT_DISPLAY_TOPOLOGY[] topologies, uint primary_index, PCoIPClientDesktopMode desktop_mode)
        {
            Trace($"topology request: {num_displays} displays, primary {primary_index}, {desktop_mode}");
            Print("display layout " + string.Join(" ", topologies.Take((int)num_displays).Select(t => $"{t.width}x{t.height}+{t.x}+{t.y}")));
            var callback = _topologyCallback;
            var userArg = _topologyArg;
            Post(() =>
            {
                var size = Marshal.SizeOf<sPCOIP_CLIENT_DISPLAY_TOPOLOGY>();
                var memory = Marshal.AllocHGlobal(size * (int)num_displays);
                try
                {
                    for (var i = 0; i < num_displays; i++)
                    {
                        Marshal.StructureToPtr(topologies[i], memory + i * size, false);
                    }
                    callback?.Invoke(num_displays, memory, userArg);
                }
                finally
                {
                    Marshal.FreeHGlobal(memory);
                }
            });
        }

        // The first frame of a display is reported as one update of the whole buffer; its pixels are left as they are.
        public static void pcoip_client_display_buffer_set(int display_id, IntPtr buffer, int width, int height, PCoIPClientDisplayRotation rotation, CsCallback_pcoip_client_display_buffer_set callback, IntPtr user_arg)
        {
            Trace($"display {display_id}: buffer {width}x{height}, {rotation}");
            Post(() =>
            {
                _streamingTime ??= _sinceConnect.ElapsedMilliseconds;
                callback?.Invoke(display_id, 0, 0, width, height, user_arg);
            });
        }

        public static void pcoip_client_display_buffer_clear(int display_id) => Trace($"display {display_id}: buffer cleared");

        /// <summary>
        /// In this stub a key event only reaches the trace log. The PCoIP SDK sends it to the
        /// remote desktop.
        /// </summary>
        public static void pcoip_client_keyboard_key_send(uint key, byte event_type) => Trace($"key 0x{key:X} {(PCoIPClientKeyEventType)event_type}");

        /// <summary>
        /// In this stub mouse input only reaches the trace log. The PCoIP SDK sends it to the
        /// remote desktop.
        /// </summary>
        public static void pcoip_client_mouse_send_absolute(int x, int y, int wheel_delta, uint buttons) => Trace($"mouse {x},{y} wheel {wheel_delta} buttons {buttons}");

        // Round-trip latency is never measured: no packet leaves the machine.
        public static int pcoip_client_session_stats_get(PCoIPClientStatU32DataEnum stat, SWIGTYPE_p_unsigned_int value)
        {
            var result = stat switch
            {
                PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STATS_SSIG_TIME => _ssigTime,
                PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STATS_STREAMING_TIME => _streamingTime,
                _ => null
            };
            if (result is null)
            {
                return 0;
            }
            Marshal.WriteInt32((IntPtr)SWIGTYPE_p_unsigned_int.getCPtr(value), (int)result);
            return 1;
        }

        public static SWIGTYPE_p_unsigned_int new_unsigned_intp() => new SWIGTYPE_p_unsigned_int(Marshal.AllocHGlobal(sizeof(uint)));

        public static void delete_unsigned_intp(SWIGTYPE_p_unsigned_int value) => Marshal.FreeHGlobal((IntPtr)SWIGTYPE_p_unsigned_int.getCPtr(value));

        private static void Disconnect(ePCOIP_DISCONNECT_CAUSE cause)
        {
            if (!_inSession)
            {
                return;
            }
            _inSession = false;
            _ssigTime = _streamingTime = null;
            Print($"session disconnected: {cause}");
            ReportState(PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_DISCONNECTED, cause);
        }

        private static void ReportState(PCoIPClientConnectState state, ePCOIP_DISCONNECT_CAUSE cause = ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_UNKNOWN)
        {
            var callback = _connectionStateCallback;
            var userArg = _connectionStateArg;
            Post(() =>
            {
                Trace($"state {state}, cause {cause}");
                callback?.Invoke(state, cause, default, userArg);
            });
        }

        // The agent's lock keys: each word of on (caps, num, scroll, kana) is a lock that is on, the others are off.
        private static void SendLockKeys(string[] on)
        {
            var callback = _keyboardStateCallback;
            var userArg = _keyboardStateArg;
            Print($"agent lock keys on: {(on.Length == 0 ? "none" : string.Join(" ", on))}");
            var state = new sPCOIP_CLIENT_KEYBOARD_STATE
            {
                locks_is_valid = 1,
                caps_lock = on.Contains("caps") ? 1 : 0,
                num_lock = on.Contains("num") ? 1 : 0,
                scroll_lock = on.Contains("scroll") ? 1 : 0,
                kana_lock = on.Contains("kana") ? 1 : 0
            };
            Post(() => WithStruct(state, memory => callback?.Invoke(memory, userArg)));
        }

        // A colour cursor of that size: an arrow of opaque black pixels (the lower-left half of the square), the rest transparent.
        private static void SendCursorShape(uint width, uint height, uint hotX, uint hotY)
        {
            var callback = _cursorCallback;
            var userArg = _cursorArg;
            Print($"cursor shape {width}x{height}, hot spot {hotX},{hotY}");
            var pixels = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x <= Math.Min(y, width - 1); x++)
                {
                    pixels[(y * width + x) * 4 + 3] = 0xFF;
                }
            }
            Post(() =>
            {
                var handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
                try
                {
                    var shape = new sPCOIP_CLIENT_CURSOR_SHAPE
                    {
                        type = PCoIPClientCursorType.PCOIP_CLIENT_CURSOR_TYPE_COLOR,
                        width = width,
                        height = height,
                        hot_x = hotX,
                        hot_y = hotY,
                        and_depth = 32,
                        data_size = (uint)pixels.Length,
                        data = handle.AddrOfPinnedObject()
                    };
                    WithStruct(shape, memory => callback?.Invoke(PCoIPClientCursorUpdate.PCOIP_CLIENT_CURSOR_SHAPE_UPDATE, memory, userArg));
                }
                finally
                {
                    handle.Free();
                }
            });
        }

        // Hands the callback a native copy of the struct, valid while it runs.
        private static void WithStruct<T>(T value, Action<IntPtr> callback) where T : struct
        {
            var memory = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            try
            {
                Marshal.StructureToPtr(value, memory, false);
                callback(memory);
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }
        }

        // Callbacks come from an SDK thread, one after the other, in the order the events happen.
        private static void Post(Action callback)
        {
            lock (_lock)
            {
                _callbacks = _callbacks.ContinueWith(_ => callback(), TaskScheduler.Default);
            }
        }

        private static void Print(string message)
        {
            Console.WriteLine("pcoip: " + message);
            Trace(message);
        }

        private static void Trace(string message)
        {
            lock (_lock)
            {
                if (_logFile != null)
                {
                    File.AppendAllText(_logFile, $"{DateTime.UtcNow:O} PCoIP stand-in: {message}{Environment.NewLine}");
                }
            }
        }

        private static void OnConsoleCommand(string[] args)
        {
            var causes = Enum.GetNames<ePCOIP_DISCONNECT_CAUSE>();
            var seconds = 0;
            var reconnect = args.Length == 3 && args[1] == "reconnect" && int.TryParse(args[2], out seconds) && seconds >= 0;
            var cause = args.Length == 3 && args[1] == "disconnect" ? causes.FirstOrDefault(c => c.EndsWith(args[2], StringComparison.OrdinalIgnoreCase)) : null;
            var cursor = args.Length == 4 && args[1] == "cursor" ? Regex.Match($"{args[2]} {args[3]}", @"^([1-9]\d{0,2})x([1-9]\d{0,2}) (\d{1,3}),(\d{1,3})$") : Match.Empty;
            var lockKeys = args.Length >= 2 && args[1] == "lockkeys" && args.Skip(2).All(new[] { "caps", "num", "scroll", "kana" }.Contains) ? args.Skip(2).ToArray() : null;
            if (cause == null && !reconnect && !cursor.Success && lockKeys == null)
            {
                Console.WriteLine($"usage: pcoip disconnect CAUSE (the agent ends the session) | pcoip reconnect SECONDS (the network drops for so long) | pcoip cursor WxH HOTX,HOTY (the agent's cursor shape) | pcoip lockkeys [caps] [num] [scroll] [kana] (the agent's lock keys that are on), CAUSE one of: {string.Join(", ", causes)}");
            }
            else if (!_inSession)
            {
                Console.WriteLine("pcoip: no PCoIP session");
            }
            else if (reconnect)
            {
                Print($"network lost, reconnecting for {seconds} s");
                ReportState(PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_RECONNECTING);
                Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
                {
                    if (_inSession)
                    {
                        Print("reconnected");
                        ReportState(PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTED);
                    }
                });
            }
            else if (cursor.Success)
            {
                var n = cursor.Groups.Values.Skip(1).Select(g => uint.Parse(g.Value)).ToArray();
                SendCursorShape(n[0], n[1], n[2], n[3]);
            }
            else if (lockKeys != null)
            {
                SendLockKeys(lockKeys);
            }
            else
            {
                Trace($"the agent ends the session: {cause}");
                Disconnect(Enum.Parse<ePCOIP_DISCONNECT_CAUSE>(cause));
            }
        }
    }
}
