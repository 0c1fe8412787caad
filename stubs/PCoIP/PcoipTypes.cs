// Stand-in for the SWIG-generated PCoIP SDK binding (WorkSpacesClient.Binding.macOS.PCoIP): the enums, callbacks and structs PcoipProtocolAdapter uses.
using System.Runtime.InteropServices;

namespace WorkSpacesClient.Binding.macOS.PCoIP
{
    public enum PCoIPClientConnectState
    {
        PCOIP_CLIENT_CONNECT_STATE_CONNECTING,
        PCOIP_CLIENT_CONNECT_STATE_RECONNECTING,
        PCOIP_CLIENT_CONNECT_STATE_CONNECTED,
        PCOIP_CLIENT_CONNECT_STATE_DISCONNECTED
    }

    public enum ePCOIP_DISCONNECT_CAUSE
    {
        PCOIP_DISCONNECT_CAUSE_UNKNOWN,
        PCOIP_DISCONNECT_CAUSE_ADMIN,
        PCOIP_DISCONNECT_CAUSE_SERVER_CONNECT,
        PCOIP_DISCONNECT_SESSION_RESET,
        PCOIP_DISCONNECT_CAUSE_IDLE,
        PCOIP_DISCONNECT_CAUSE_FORCE_LOGOUT,
        PCOIP_SESSION_TERMINATED_BY_DISCONNECT_HANDLER,
        PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_ERROR,
        PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_FAILURE,
        PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_REQUEST,
        PCOIP_AGGRESSIVE_THROTTLING,
        PCOIP_SOFT_DISCONNECT_REASON_SERVICE_TERMINATED,
        PCOIP_SOFT_DISCONNECT_REASON_SERVICE_SHUTDOWN,
        PCOIP_SOFT_DISCONNECT_REASON_SERVICE_RESTART
    }

    /// <summary>
    /// This enum is empty in the stub. A C enum always has at least one enumerator, so the
    /// SWIG-generated enum names authentication states that this stub leaves out.
    /// </summary>
    public enum PCoIPAuth
    {
    }

    public enum PCoIPClientCursorUpdate
    {
        PCOIP_CLIENT_CURSOR_SHAPE_UPDATE,
        PCOIP_CLIENT_CURSOR_VISIBILITY_UPDATE,
        PCOIP_CLIENT_CURSOR_LOCATION_UPDATE
    }

    public enum PCoIPClientCursorType
    {
        PCOIP_CLIENT_CURSOR_TYPE_MONOCHROME,
        PCOIP_CLIENT_CURSOR_TYPE_COLOR
    }

    public enum PCoIPClientDesktopMode
    {
        PCOIP_CLIENT_DESKTOP_MODE_NORMAL,
        PCOIP_CLIENT_DESKTOP_MODE_MULTI_EXTENDED
    }

    public enum PCoIPClientDisplayRotation
    {
        PCOIP_CLIENT_DISPLAY_ROTATION_0,
        PCOIP_CLIENT_DISPLAY_ROTATION_90
    }

    public enum PCoIPClientKeyEventType
    {
        PCOIP_CLIENT_KEY_EVENT_TYPE_DOWN,
        PCOIP_CLIENT_KEY_EVENT_TYPE_UP,
        PCOIP_CLIENT_KEY_EVENT_TYPE_UNICODE_DOWN,
        PCOIP_CLIENT_KEY_EVENT_TYPE_UNICODE_UP
    }

    public enum PCoIPClientStatU32DataEnum
    {
        PCOIP_CLIENT_STATS_SSIG_TIME,
        PCOIP_CLIENT_STATS_STREAMING_TIME,
        PCOIP_CLIENT_STATS_ROUND_TRIP_LATENCY
    }

    public delegate void CsCallback_pcoip_client_connection_state_callback(PCoIPClientConnectState state, ePCOIP_DISCONNECT_CAUSE cause, PCoIPAuth auth_state, nint user_arg);
    public delegate void CsCallback_pcoip_client_display_topology_callback2(uint num_displays, IntPtr topology, IntPtr user_arg);
    public delegate void CsCallback_pcoip_client_display_buffer_set(int display_id, int x, int y, int w, int h, IntPtr user_arg);
    public delegate void CsCallback_pcoip_client_cursor_callback(PCoIPClientCursorUpdate update_event, IntPtr data, IntPtr user_arg);
    public delegate void CsCallback_pcoip_client_keyboard_state_callback(IntPtr kbd_state, IntPtr user_arg);

    /// <summary>
    /// This class and the three classes after it keep their fields as managed auto-properties. A
    /// SWIG proxy class for a C struct keeps its fields in native memory and reads and writes them
    /// through native calls.
    /// </summary>
    public class PcoipClientInitData
    {
        public uint feature_flags { get; set; }
        public string usb_whiteblack_list_filename { get; set; }
        public string vendorToken { get; set; }
        public uint vendorTokenSize { get; set; }
    }

    public class sPCOIP_CLIENT_TARGET
    {
        public string connect_tag { get; set; }
        public string hostname { get; set; }
        public string ip_addr { get; set; }
        public string port { get; set; }
        public string session_id { get; set; }
        public string sni { get; set; }
    }

    public class sPCOIP_CLIENT_ALT_TARGETS
    {
        public uint num_alt_targets { get; set; }
        public int valid { get; set; }
    }

    public class sPCOIP_CLIENT_GATEWAY_TICKET
    {
        public int valid { get; set; }
        public string create_time { get; set; }
        public string expiry_time { get; set; }
        public string data { get; set; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct sPCOIP_CLIENT_DISPLAY_TOPOLOGY
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public PCoIPClientDisplayRotation rotation;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct sPCOIP_CLIENT_KEYBOARD_STATE
    {
        public int locks_is_valid;
        public int caps_lock;
        public int num_lock;
        public int scroll_lock;
        public int kana_lock;
    }

    // data is width x height pixels of 32 bits (BGRA), or for a monochrome cursor with and_depth 1 the AND mask then the XOR mask.
    [StructLayout(LayoutKind.Sequential)]
    public struct sPCOIP_CLIENT_CURSOR_SHAPE
    {
        public PCoIPClientCursorType type;
        public uint width;
        public uint height;
        public uint hot_x;
        public uint hot_y;
        public int and_depth;
        public uint data_size;
        public IntPtr data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct sPCOIP_CLIENT_CURSOR_VISIBILITY
    {
        public int visible;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct sPCOIP_CLIENT_CURSOR_LOCATION
    {
        public int x;
        public int y;
    }

    public class SWIGTYPE_p_unsigned_int
    {
        private readonly HandleRef swigCPtr;

        internal SWIGTYPE_p_unsigned_int(IntPtr cPtr)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_unsigned_int obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
}
