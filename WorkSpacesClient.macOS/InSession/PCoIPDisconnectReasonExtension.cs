/*
 * Converts the native PCoIP binding's disconnect cause into the shared DisconnectReason enum, so
 * that common code does not depend on the binding type. Nearly every case maps to a member of the
 * same name, with the session-reset case as the exception. Any value not listed falls through to
 * the unknown reason, so the conversion never throws.
 */
using WorkSpacesClient.Binding.macOS.PCoIP;
using WorkSpacesClient.Common.Protocol;
using DisconnectReason = WorkSpacesClient.Common.Protocol.DisconnectReason;

namespace WorkSpacesClient.macOS.InSession
{
    public static class PCoIPDisconnectReasonExtension
    {
        /// <summary>
        /// Called as an extension, for example cause.toDisconnectReson(). It is a pure switch with
        /// no side effects.
        /// </summary>
        public static DisconnectReason toDisconnectReson(this ePCOIP_DISCONNECT_CAUSE cause)
        {
            switch (cause)
            {
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_ADMIN:
                    return DisconnectReason.PCOIP_DISCONNECT_CAUSE_ADMIN;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_SERVER_CONNECT:
                    return DisconnectReason.PCOIP_DISCONNECT_CAUSE_SERVER_CONNECT;
                // The names differ here: the native session-reset cause maps to the shared enum's
                // soft-disconnect session-reset member.
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_SESSION_RESET:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SESSION_RESET;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_IDLE:
                    return DisconnectReason.PCOIP_DISCONNECT_CAUSE_IDLE;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_DISCONNECT_CAUSE_FORCE_LOGOUT:
                    return DisconnectReason.PCOIP_DISCONNECT_CAUSE_FORCE_LOGOUT;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SESSION_TERMINATED_BY_DISCONNECT_HANDLER:
                    return DisconnectReason.PCOIP_SESSION_TERMINATED_BY_DISCONNECT_HANDLER;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_ERROR:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_ERROR;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_FAILURE:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_FAILURE;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_REQUEST:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVER_RECONNECT_REQUEST;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_AGGRESSIVE_THROTTLING:
                    return DisconnectReason.PCOIP_AGGRESSIVE_THROTTLING;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_TERMINATED:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_TERMINATED;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_SHUTDOWN:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_SHUTDOWN;
                case ePCOIP_DISCONNECT_CAUSE.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_RESTART:
                    return DisconnectReason.PCOIP_SOFT_DISCONNECT_REASON_SERVICE_RESTART;
                // Any cause without a case, including a numeric value cast to the enum that names
                // no member, is reported as PCOIP_DISCONNECT_CAUSE_UNKNOWN.
                default:
                    return DisconnectReason.PCOIP_DISCONNECT_CAUSE_UNKNOWN;
            }
        }
    }
}
