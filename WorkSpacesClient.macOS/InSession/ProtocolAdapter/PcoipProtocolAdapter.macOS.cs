/*
 * Connects the macOS client to a remote desktop through the PCoIP native library and bridges that
 * library's callbacks to the window manager. InitializeConnection sets up protocol logging first.
 * Then, on the main thread, it initializes the library, registers the connection, topology,
 * keyboard-state and cursor callbacks, and connects to the target described by the prepared
 * resource. Native callbacks drive the session: connection changes toggle the reconnect UI and
 * request a topology once connected, topology callbacks hand each window's image buffer to the
 * library, and buffer updates refresh dirty rectangles. Keyboard and mouse input flow the other
 * way, as scan codes and as absolute coordinates scaled to 0–65535. SetResource and
 * SetMetricsTracker must be called before Initialize, and ShutDown exits the library only after
 * DisconnectSession has run.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    public partial class PcoipProtocolAdapter : IProtocolAdapter, IKeyboardEventProtocolAdapter, IMouseEventProtocolAdapter, IProtocolSettingsAdapter, ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter, IKeyboardLockKeySyncAdapter, ISessionMetricsAdapter
    {
        public bool SafeTerminateAfterExit => false;

        /// <summary>
        /// Caps how many displays the session may span for this protocol.
        /// </summary>
        public int MaxNumberOfScreens => 4;

        public IAVPlugin? AVPlugin => null;

        public string Name => "Pcoip";

        /// <summary>
        /// Write-only flag; once set, PcoipClientConnectionStateCallback ignores every later state
        /// change so teardown doesn't reopen reconnect UI or close windows twice.
        /// </summary>
        public bool ShuttingDown
        {
            set => _isShuttingDown = value;
        }

        public string ConnectionType => "";

        public event EventHandler<ProtocolState>? ProtocolStateChanged;
        public event EventHandler<int>? RTTUpdated;

        /// <summary>
        /// Builds the native callback delegates once and keeps them in fields, so they stay
        /// reachable for the adapter's lifetime; an unmanaged function pointer alone does not keep
        /// its delegate alive. _isConnected starts false so RequestTopology does nothing until the
        /// library reports CONNECTED.
        /// </summary>
        public PcoipProtocolAdapter(IMacOsWindowManager wManager, IDevice device)
        {
            _metricsHelper = new ProtocolMetricsCalculator();
            this.connectionStateCallback = new CsCallback_pcoip_client_connection_state_callback(PcoipClientConnectionStateCallback);
            this.topologyCallback = new CsCallback_pcoip_client_display_topology_callback2(TopologyCallback);
            this.displayBufferUpdate = new CsCallback_pcoip_client_display_buffer_set(PciopBufferUpdateCalback);
            this.cursorCallback = new CsCallback_pcoip_client_cursor_callback(CursorCallback);
            _keyboardStateCallback = new CsCallback_pcoip_client_keyboard_state_callback(KeyboardStateCallback);

            _windowManager = wManager;
            _device = device;
            _isConnected = false;
        }

        /// <summary>
        /// Must be called before Initialize, because SetupPcoipLogging and InitializeConnection
        /// dereference this resource with the null-forgiving operator.
        /// </summary>
        public void SetResource(PreparedResource resource)
        {
            _provisionPcoipSessionResponse = resource;
        }

        /// <summary>
        /// Must be set before InitializeConnection's main-thread work runs, which calls Start on
        /// it, and before DisconnectSession, which calls Stop.
        /// </summary>
        public void SetMetricsTracker(IInSessionMetricTracker inSessionMetricTracker)
        {
            _inSessionMetricTracker = inSessionMetricTracker;
        }

        /// <summary>
        /// Registers only the connection-state and topology callbacks; the buffer-update callback
        /// is passed per display later, in TopologyCallback.
        /// </summary>
        public void RegisterDisplayUpdateCallbacks()
        {
            PcoipCoreWrapper.pcoip_client_connection_state_callback_register(this.connectionStateCallback, IntPtr.Zero);
            PcoipCoreWrapper.pcoip_client_display_topology_callback_register(this.topologyCallback, IntPtr.Zero);
        }

        public void Initialize()
        {
            InitializeConnection();
        }

        /// <summary>
        /// Logging is set up before init, so the log file and session id are in place before any
        /// connection traffic. The rest runs on the main thread because it reads platform window
        /// locations.
        /// </summary>
        public void InitializeConnection()
        {
            SetupPcoipLogging();
            _windowManager.ExecuteOnMainThread(() =>
            {
                var topologies = _windowManager.GetPlatformWindowLocations();
                foreach (var topology in topologies)
                {
                    Log.Info($"InitializeConnection RequestTopology {topology.ScreenArea}");
                }
                macTopologyCallbackMapper.MapTopologiesToPcoip(topologies);

                // Initialization must come before any callback registration or connect call below.
                PcoipCoreWrapper.pcoip_client_init(new PcoipClientInitData
                {
                    feature_flags = 0,
                    usb_whiteblack_list_filename = "",
                    vendorToken = vendorToken,
                    vendorTokenSize = (uint)vendorToken.Length
                });
                RegisterDisplayUpdateCallbacks();

                PcoipCoreWrapper.pcoip_client_keyboard_state_callback_register(_keyboardStateCallback, IntPtr.Zero);
                PcoipCoreWrapper.pcoip_client_cursor_callback_register(cursorCallback, IntPtr.Zero);

                // The target fields come from the prepared resource; the port is sent as a string.
                sPCOIP_CLIENT_TARGET target = new sPCOIP_CLIENT_TARGET();
                target.connect_tag = _provisionPcoipSessionResponse!.ConnectionTag;
                target.hostname = "testhostname.example";
                target.ip_addr = _provisionPcoipSessionResponse.Ip;
                target.port = _provisionPcoipSessionResponse!.Port.ToString();
                target.session_id = _provisionPcoipSessionResponse.SessionId;
                target.sni = _provisionPcoipSessionResponse!.Sni;

                // No alternate targets and no gateway ticket are offered; valid = 0 marks each
                // structure as unused.
                sPCOIP_CLIENT_ALT_TARGETS alt_targets = new sPCOIP_CLIENT_ALT_TARGETS();
                alt_targets.num_alt_targets = 0;
                alt_targets.valid = 0;

                sPCOIP_CLIENT_GATEWAY_TICKET ticket = new sPCOIP_CLIENT_GATEWAY_TICKET();
                ticket.valid = 0;
                ticket.create_time = "";
                ticket.expiry_time = "";
                ticket.data = "";

                // Set before connect so that DisconnectSession will tear the connection down even
                // if connect has not yet reported a state.
                _isInitialized = true;
                PcoipCoreWrapper.pcoip_client_log_level_set(Log.GetProtocolLogLevel());
                PcoipCoreWrapper.pcoip_client_connect(target, alt_targets, ticket, 1);
                _inSessionMetricTracker!.Start();
            });
        }

        /// <summary>
        /// Called by the native library, possibly off the main thread, so all UI and state changes
        /// are marshalled onto the main thread. CONNECTING and RECONNECTING show reconnect UI;
        /// every other state hides it. CONNECTED then requests a topology that matches the local
        /// windows, while DISCONNECTED closes the session windows with a reason mapped from the
        /// cause and emits a disconnect metric.
        /// </summary>
        public void PcoipClientConnectionStateCallback(PCoIPClientConnectState state, ePCOIP_DISCONNECT_CAUSE cause, PCoIPAuth authState, nint user_arg)
        {
            if (_isShuttingDown)
            {
                Log.Debug($"PcoipClientConnectionCallback early return due to shuttingdown Connection Changed to {state} with {cause}");
                return;
            }

            Log.Debug($"PcoipClientConnectionCallback Connection Changed to {state} with {cause}");
            _windowManager.ExecuteOnMainThread(() =>
            {
                if (state == PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTING || state == PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_RECONNECTING)
                {
                    _isReconnecting = true;
                    _windowManager.BeginReconnectSession();
                }
                else if (state != PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTING
                    && state != PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_RECONNECTING)
                {
                    _isReconnecting = false;
                    _windowManager.EndReconnectSession();
                }
                if (state == PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_CONNECTED)
                {
                    // Must be set before RequestTopology, which returns early while _isConnected
                    // is false.
                    _isConnected = true;
                    RequestTopology();
                }
                else if (state == PCoIPClientConnectState.PCOIP_CLIENT_CONNECT_STATE_DISCONNECTED)
                {
                    _isConnected = false;
                    _windowManager.CloseInSession(cause.toDisconnectReson(), cause.ToString());
                    _windowManager.DisconnectComplete();
                    Metric.EmitDisconnectMetric((int)cause, "2.1");
                }
            });
        }

        /// <summary>
        /// Converts the native topology array into Topology objects and records it for
        /// GetToplogySize before switching to the main thread. There, for each display index, the
        /// old buffer is cleared, the agent-perceived rectangle becomes the screen area, and the
        /// view is sized to it at origin. The window's image buffer is then handed back to the
        /// library with the display's rotation and PciopBufferUpdateCalback as the per-display
        /// update callback.
        /// </summary>
        private void TopologyCallback(UInt32 numDisplays, IntPtr topologyPointer, IntPtr userArg)
        {
            var topologies = macTopologyCallbackMapper.MapPointerToTopologies(numDisplays, topologyPointer);
            _metricsHelper.LatestTopology = topologies;
            Log.Info($"TopologyCallback Called with [{numDisplays}] displays");
            //Need to execute on callback for macos, otherwise this callback runs off-callback
            _windowManager.ExecuteOnMainThread(() =>
            {
                // First need to update the order of windows to mute spurious screen update callbacks
                _windowManager.RealignWindowOrderBasedOnRetrievedTopologies(topologies);

                // Then need to update the windows within the renderer
                for (int display_id = 0; display_id < topologies.Count; display_id++)
                {
                    Log.Info($"TopologyCallback Called Display[{display_id}] {topologies[display_id].ScreenArea}");
                    PcoipCoreWrapper.pcoip_client_display_buffer_clear(display_id);
                    _windowManager.SetAgentPerceivedWindowDimension(display_id, new Rectangle(topologies[display_id].ScreenArea.X, topologies[display_id].ScreenArea.Y, topologies[display_id].ScreenArea.Width, topologies[display_id].ScreenArea.Height));
                    _windowManager.UpdateWindowViewSize(display_id, new Rectangle(0, 0, topologies[display_id].ScreenArea.Width, topologies[display_id].ScreenArea.Height));
                    PcoipCoreWrapper.pcoip_client_display_buffer_set(display_id, _windowManager.GetImageBuffer(display_id), topologies[display_id].ScreenArea.Width, topologies[display_id].ScreenArea.Height, macTopologyCallbackMapper.MapRotationToPcoipRotation(topologies[display_id].Rotation), displayBufferUpdate, IntPtr.Zero);
                }
            });
        }

        /// <summary>
        /// Callback for the actual bitmap update for each display.
        /// </summary>
        private void PciopBufferUpdateCalback(int display_id, int x, int y, int w, int h, IntPtr user_arg)
        {
            // _streamingSuccess makes the success metric and OnStreamingStarted fire only on the
            // first frame after construction, not on every frame.
            if (!_streamingSuccess)
            {
                Log.Info("PCoIP Workspace StreamingSuccess");
                //wsmetric_duration_connect_stream_success
                Metric.Emit(Operation.SuccessStreaming, MetricResult.Success, new KeyValuePair<Dimension, string>(Dimension.ClientConnectionType, _provisionPcoipSessionResponse!.IpVersion));
                _streamingSuccess = true;
                _windowManager.OnStreamingStarted();
            }
            // Counted off the main thread on every update; GetFPS later derives frames per second
            // from these counts.
            _metricsHelper.NewFrameRefresh(display_id);

            _windowManager.ExecuteOnMainThread(() =>
            {
                // Only the dirty rectangle (x, y, w, h) reported by the library is redrawn, not
                // the whole display.
                _windowManager.RefreshScreen(display_id, new Rectangle(x, y, w, h));
            });
        }

        /// <summary>
        /// Shape updates are mapped and turned into a platform cursor by CreateCursor. A visibility
        /// update switches to the invisible cursor only when visibility is false; true causes no
        /// action here.
        /// </summary>
        private void CursorCallback(PCoIPClientCursorUpdate updateEvent, IntPtr data, IntPtr userArg)
        {
            if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CLIENT_CURSOR_SHAPE_UPDATE)
            {
                ShapeData cursorShape = PCoIPCursorCallbackMapper.MapPointerToShapeData(data);
                CreateCursor(cursorShape);
            }
            else if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CLIENT_CURSOR_VISIBILITY_UPDATE)
            {
                bool visibility = PCoIPCursorCallbackMapper.MapPointerToVisibility(data);
                Log.Verbose($"Mouse Cursor Visibility = {visibility}");
                if (!visibility)
                {
                    //Need to execute on callback for macos, otherwise this callback runs off-callback
                    _windowManager.ExecuteOnMainThread(() =>
                    {
                        CursorManager.ShowInvisibleCursor(_windowManager);
                    });
                }
            }
            else if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CLIENT_CURSOR_LOCATION_UPDATE)
            {
                var cursorPosition = PCoIPCursorCallbackMapper.MapPointerToCursorLocation(data);
            }
        }

        /// <summary>
        /// Picks how to render a cursor shape. Invalid data and unsupported types fall back to the
        /// default arrow. Color cursors become image cursors. Monochrome cursors become masked
        /// cursors when AndDepth is 1 and image cursors when it is 32; any other depth also falls
        /// back to the arrow. All cursor changes run on the main thread.
        /// </summary>
        private void CreateCursor(ShapeData cursorShape)
        {
            cursorShape.LogCursorSummary();
            if (!cursorShape.IsValid()) // If more protocols use this logic, should move into Common Logic based on return bool
            {
                Log.Verbose("Invalid Cursor Data Received. Defaulting to Arrow Cursor");
                cursorShape.LogCursor();
                _windowManager.ExecuteOnMainThread(() =>
                {
                    _windowManager.SetDefaultCursor();
                });
                return;
            }

            if (cursorShape.ShapeDataType == ShapeDataType.ColorCursor)
            {
                // This case has implementation so that we can find example cases where colored cursors are sent from Agent
                _windowManager.ExecuteOnMainThread(() =>
                {
                    CursorManager.CreateImageCursor(cursorShape, _windowManager);
                });
            }
            else if (cursorShape.ShapeDataType == ShapeDataType.MonochromeCursor)
            {
                if (cursorShape.AndDepth == 1)
                {
                    _windowManager.ExecuteOnMainThread(() =>
                    {
                        CursorManager.CreateMaskedCursor(cursorShape, _windowManager);
                    });
                }
                else if (cursorShape.AndDepth == 32)
                {
                    _windowManager.ExecuteOnMainThread(() =>
                    {
                        CursorManager.CreateImageCursor(cursorShape, _windowManager);
                    });
                }
                else
                {
                    Log.Verbose("Invalid Cursor Data Received (and case not caught as expected). Defaulting to Arrow Cursor");
                    _windowManager.ExecuteOnMainThread(() =>
                    {
                        _windowManager.SetDefaultCursor();
                    });
                    return;
                }
            }
            else
            {
                Log.Verbose("Unsupported Cursor Type Found");
                _windowManager.ExecuteOnMainThread(() =>
                {
                    _windowManager.SetDefaultCursor();
                });
                return;
            }
        }

        /// <summary>
        /// Asks the agent to match the local window layout; it does nothing until CONNECTED has
        /// been reported. For example, two displays give num_displays = 2 and MULTI_EXTENDED mode,
        /// while one display gives NORMAL.
        /// </summary>
        public void RequestTopology()
        {
            if (!_isConnected)
                return;

            var platformTopologies = _windowManager.GetProtocolTopologies();
            foreach (var topology in platformTopologies)
            {
                Log.Info($"RequestTopology {topology.ScreenArea}");
            }
            var pcoipTopologies = macTopologyCallbackMapper.MapTopologiesToPcoip(platformTopologies);
            var num_displays = (uint)platformTopologies.Count();
            PCoIPClientDesktopMode desktop_mode = num_displays > 1 ? PCoIPClientDesktopMode.PCOIP_CLIENT_DESKTOP_MODE_MULTI_EXTENDED : PCoIPClientDesktopMode.PCOIP_CLIENT_DESKTOP_MODE_NORMAL;
            // In a multi-monitor situation, the primary monitor needs to have the coordinates (0, 0)
            int primaryMonitorIndex = platformTopologies
                .Select((topology, index) => new { topology, index })
                .First(e => e.topology.ScreenArea.X == 0 && e.topology.ScreenArea.Y == 0).index;
            PcoipCoreWrapper.pcoip_client_display_topology_request(num_displays, pcoipTopologies, (uint)primaryMonitorIndex, desktop_mode);
        }

        /// <summary>
        /// Extended keys are sent with 0x0100 added, so an extended scan code 0x1D is sent as
        /// 0x11D; ScanCodeUp applies the same rule so press and release match.
        /// </summary>
        public void ScanCodeDown(uint scancode, bool isExtended)
        {
            if (isExtended)
                scancode += 0x0100;
            PcoipCoreWrapper.pcoip_client_keyboard_key_send(scancode, (byte)PCoIPClientKeyEventType.PCOIP_CLIENT_KEY_EVENT_TYPE_DOWN);
        }
        public void ScanCodeUp(uint scancode, bool isExtended)
        {
            if (isExtended)
                scancode += 0x0100;
            PcoipCoreWrapper.pcoip_client_keyboard_key_send(scancode, (byte)PCoIPClientKeyEventType.PCOIP_CLIENT_KEY_EVENT_TYPE_UP);
        }
       
        /// <summary>
        /// Virtual key codes are only logged here and never reach the session; input must arrive as
        /// scan codes or Unicode.
        /// </summary>
        public void VirtualKeyCodeDown(int keycode)
        {
            Log.Info("A keycode Down was sent to PCoIP, which is not supported");
        }

        public void VirtualKeyCodeUp(int keycode)
        {
            Log.Info("A keycode Up was sent to PCoIP, which is not supported");
        }

        /// <summary>
        /// Sends the UTF-16 code unit as the key value with a Unicode event type, so no scan-code
        /// mapping is involved.
        /// </summary>
        public void UnicodeDown(char unicodeCharacter)
        {
            PcoipCoreWrapper.pcoip_client_keyboard_key_send((UInt32)unicodeCharacter, (byte)PCoIPClientKeyEventType.PCOIP_CLIENT_KEY_EVENT_TYPE_UNICODE_DOWN);
        }
        public void UnicodeUp(char unicodeCharacter)
        {
            PcoipCoreWrapper.pcoip_client_keyboard_key_send((UInt32)unicodeCharacter, (byte)PCoIPClientKeyEventType.PCOIP_CLIENT_KEY_EVENT_TYPE_UNICODE_UP);
        }

        /// <summary>
        /// Reports success without changing anything.
        /// </summary>
        public bool SetKeyboardLanguage(string language)
        {
            return true;
        }
        /// <summary>
        /// Returns early for an empty or negative agent rectangle. Otherwise, on the main thread,
        /// it turns the local position into coordinates scaled to 0–65535 across the bounding
        /// rectangle. y is subtracted from the rectangle's bottom, so it is measured upward from
        /// that edge. For a 0,0 1920x1080 bounds with rect Y = 0 and height 1080, y = 0 gives 1080,
        /// which is clamped to 1079 and scaled by 65535/1079 to 65535.
        /// </summary>
        public void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged)
        {
            if (agentPerceivedRect.Width <= 0
                || agentPerceivedRect.Height <= 0)
            {
                return;
            }

            _windowManager.ExecuteOnMainThread(() => {
                Rectangle BoundingRectangle = _windowManager.GetBoundingRectangle();

                // These values are the last locations that the mouse can exist in each axis. E.g. given a 100x100 Rectangle, height = 100, width = 100, bottom = x + 99, right = y + 99
                int right = BoundingRectangle.Right - 1;
                int bottom = BoundingRectangle.Bottom - 1;

                // In order to find location, we need to subtract one location from the resolution, e.g. 1920x1080 rectangle has a height of 1080 but the last location in the rectangle is the bottom - 1: 1079
                double boundingWidth = BoundingRectangle.Width - 1;
                double boundingHeight = BoundingRectangle.Height - 1;

                // This section analyzes the mouse location (which contains the mouse locations relative to the native client) and translates it into the windowLocation
                int clientMouseX = agentPerceivedRect.X + x;
                int clientMouseY = agentPerceivedRect.Y + agentPerceivedRect.Height - y;

                // Clamping keeps positions outside the bounds on the nearest edge, so the scaled
                // values stay within 0–65535.
                int windowLocationX = Math.Clamp(clientMouseX, BoundingRectangle.Left, right);
                int windowLocationY = Math.Clamp(clientMouseY, BoundingRectangle.Top, bottom);

                // Conversion factor of coordinates from source resolution to Agent destination resolution
                double widthConversionFactor = ushort.MaxValue / boundingWidth;
                double heightConversionFactor = ushort.MaxValue / boundingHeight;

                int convertedWindowLocationX = (int)((windowLocationX - BoundingRectangle.X) * widthConversionFactor);
                int convertedWindowLocationY = (int)((windowLocationY - BoundingRectangle.Y) * heightConversionFactor);

                // Conversion of buttons to Workspaces buttons ie: 1 for left, 2 for middle, and 4 for right
                uint buttons = 0;
                // The button flags combine as a bit mask, so left and right held together give 5.
                if (mouseButtonPressedState.LeftPressed)
                    buttons += 1;
                if (mouseButtonPressedState.MiddlePressed)
                    buttons += 2;
                if (mouseButtonPressedState.RightPressed)
                    buttons += 4;

                PcoipCoreWrapper.pcoip_client_mouse_send_absolute(convertedWindowLocationX,
                    convertedWindowLocationY,
                    -mouseButtonPressedState.MouseWheelChangedY,    // minus sign to correct the scroll up 
                    buttons);
            });
        }

        /// <summary>
        /// A move is an ordinary mouse event whose buttons and wheel come from the current pressed
        /// state.
        /// </summary>
        public void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState)
        {
            SendMouseEvent(x, y, agentPerceivedRect, mouseButtonPressedState, MouseAdapter.MouseButtonChanged.MouseMove);
        }

        /// <summary>
        /// _isDisconnected is always set so that ShutDown may exit the library later. The native
        /// disconnect, metric stop and removal of the lock-key callback run only while initialized,
        /// so repeated calls do nothing further. The returned task is already complete.
        /// </summary>
        public Task DisconnectSession()
        {
            _isDisconnected = true;
            if (_isInitialized)
            {
                _isInitialized = false;
                // Cleared so KeyboardStateCallback stops forwarding lock-key states once the
                // session is ending.
                _updateWorkspaceLockKeyStatesAction = null;
                _inSessionMetricTracker!.Stop();
                PcoipCoreWrapper.pcoip_client_disconnect();
            }
            return Task.CompletedTask;
        }

        public void DisconnectCompleted()
        {
            _windowManager.DisconnectComplete();
        }

        /// <summary>
        /// Names the log after the protocol plus a UTC timestamp in yyyy_MM_dd_HH_mm_ss form, under
        /// the logs/pcoip folder of the app data folder, and tags it with the session id. Any
        /// exception is logged and swallowed, so a logging failure does not stop the connection
        /// from being set up.
        /// </summary>
        private void SetupPcoipLogging()
        {
            try
            {
                string filename = $"{Protocols.Pcoip}_{DateTime.UtcNow:yyyy_MM_dd_HH_mm_ss}";
                string folderLocation = _device.AppDataFolder + "logs" +  Path.DirectorySeparatorChar + "pcoip";
                PcoipCoreWrapper.pcoip_client_log_init(filename, folderLocation, Log.GetProtocolLogLevel());
                PcoipCoreWrapper.pcoip_client_log_set_session_log_id(_provisionPcoipSessionResponse!.SessionId);
                Log.Info($"PCoIP Log File Name: {filename}");
                Log.Info($"PCoIP Log File Location: {folderLocation}{Path.DirectorySeparatorChar}{filename}.log");
            }
            catch (Exception e)
            {
                Log.Error("Unable to create folder for pcoip logging", e);
            }
        }

        //Keyboard state callback is on a PCoIP queued thread, it touches no UI but since protobuf calls to parent that also needs to be off main thread
        private void KeyboardStateCallback(IntPtr kbd_state, IntPtr user_arg)
        {
            var pcoip_kbd_state = PcoipKeyboardStateMapper.MapFrom(kbd_state);
            if (pcoip_kbd_state.locks_is_valid == 1 && _updateWorkspaceLockKeyStatesAction is not null)
            {
                var keyboard_lock_key_states = PcoipKeyboardStateMapper.MapFrom(pcoip_kbd_state);
                _updateWorkspaceLockKeyStatesAction(keyboard_lock_key_states);
            }
        }

        // Each specific lock key sync will need a scancode
        public void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates)
        {
            if (newLockKeyStates is null || existingLockKeyStates is null) return;

            Log.Debug($"Pcoip Syncing Lock key state CapsLock[{existingLockKeyStates.CapsLock}->{newLockKeyStates.CapsLock}] Numlock[{existingLockKeyStates.NumLock}->{newLockKeyStates.NumLock}] ScrollLock[{existingLockKeyStates.ScrollLock}->{newLockKeyStates.ScrollLock}] Kana[{existingLockKeyStates.Kana}->{newLockKeyStates.Kana}]");
            SyncLockKey(LockKey.CapsLock, newLockKeyStates.CapsLock, existingLockKeyStates.CapsLock);
            SyncLockKey(LockKey.NumLock, newLockKeyStates.NumLock, existingLockKeyStates.NumLock);
            SyncLockKey(LockKey.ScrollLock, newLockKeyStates.ScrollLock, existingLockKeyStates.ScrollLock);
            SyncLockKey(LockKey.Kana, newLockKeyStates.Kana, existingLockKeyStates.Kana);
        }

        /// <summary>
        /// The callback receives the session's lock-key states from KeyboardStateCallback;
        /// DisconnectSession clears it.
        /// </summary>
        public void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action)
        {
            _updateWorkspaceLockKeyStatesAction = action;
        }

        /// <summary>
        /// Only Caps Lock is synchronized: its macOS key code is mapped to a PC scan code and sent
        /// as a press followed by a release, which toggles it in the session. Num Lock, Scroll Lock
        /// and Kana return without sending anything.
        /// </summary>
        private void SyncLockKey(LockKey lockKey, bool toState, bool fromState)
        {
            if (toState == fromState) return;

            ushort keycode;
            switch (lockKey)
            {
                case LockKey.CapsLock:
                    keycode = MacOSKeyboardMap.MacKeyCodes.CapsLock;
                    break;
                case LockKey.NumLock:
                case LockKey.ScrollLock:
                case LockKey.Kana:
                    return;
                default:
                    Log.Warning("Entered PCoIP SyncLockKey without a valid lock key");
                    return;
            }
            uint scancodeFromPC = MacOSKeyboardMap.Get(keycode);
            bool isExtendedKey = MacOSKeyboardMap.IsExtended(keycode);
            ScanCodeDown(scancodeFromPC, isExtendedKey);
            ScanCodeUp(scancodeFromPC, isExtendedKey);
        }

        /// <summary>
        /// Exits the native library and marks the app terminated only when DisconnectSession has
        /// already run; otherwise nothing happens.
        /// </summary>
        public void ShutDown()
        {
            if (_isDisconnected)
            {
                PcoipCoreWrapper.pcoip_client_exit();
                _windowManager.UpdateAppState(WorkspaceAppState.Terminated, true);
            }
        }

        /// <summary>
        /// Returns whether the library reported the stat; latency holds its value, or 0 when it did
        /// not.
        /// </summary>
        public bool IsSsigCompleted(out long latency)
        {
            return RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STATS_SSIG_TIME, out latency);
        }

        public bool IsStreaming(out long latency)
        {
            return RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STATS_STREAMING_TIME, out latency);
        }

        /// <summary>
        /// Returns 0 when the stat can't be read, so 0 also stands for unavailable.
        /// </summary>
        public long RoundTripTimeLatency()
        {
            var isSuccess = RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STATS_ROUND_TRIP_LATENCY, out var rttlatency);

            if (isSuccess)
            {
                return rttlatency;
            }
            else
            {
                return 0;
            }
        }

        // Retrieves a UInt32 piece of data from the PCoIP Client
        private bool RetrievePcoipMetric(PCoIPClientStatU32DataEnum operation, out long latency)
        {
            latency = 0;
            SWIGTYPE_p_unsigned_int unsafe_stat = PcoipCoreWrapper.new_unsigned_intp();
            var isSuccessful = PcoipCoreWrapper.pcoip_client_session_stats_get(operation, unsafe_stat) != 0;
            if (isSuccessful)
            {
                uint safeStat = System.Runtime.InteropServices.Marshal.PtrToStructure<UInt32>((IntPtr)SWIGTYPE_p_unsigned_int.getCPtr(unsafe_stat));
                latency = safeStat;
            }
            PcoipCoreWrapper.delete_unsigned_intp(unsafe_stat);
            return isSuccessful;
        }

        /// <summary>
        /// Clears the native buffer for one display index, the same step TopologyCallback takes
        /// before setting a new buffer.
        /// </summary>
        public void CleanupResourcesForWindow(int index)
        {
            PcoipCoreWrapper.pcoip_client_display_buffer_clear(index);
        }

        /// <summary>
        /// Returns the list unchanged, because PCoIP needs no position adjustment.
        /// </summary>
        public List<Topology> AdjustScreenLocationsBasedOnProtocol(List<Topology> topologies)
        {
            return topologies;
        }

        public AutoReconnectState? GetAutoReconnectState()
        {
            return null;
        }

        /// <summary>
        /// Both values come from the metrics helper: topology size from the last TopologyCallback,
        /// and FPS from the frame counts recorded in PciopBufferUpdateCalback.
        /// </summary>
        public long GetToplogySize() => _metricsHelper.TopologiesSize;
        public long GetFPS() => _metricsHelper.CalculateFPS();
    }
}
#nullable disable
