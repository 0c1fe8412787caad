/*
 * Declares the enums for device type, app session states, streaming protocols, and the DCV
 * resource, transport and gateway kinds. None sets explicit numbers, so each member's value is its
 * position counted from zero.
 */
namespace WorkSpacesClient.Common.Entity
{
    public enum DeviceType
    {
        WorkSpacesSingularityMacOS
    }

    public enum WorkspaceAppState
    {
        IN_ACTIVE_SESSION,
        Disconnecting,
        Terminated
    }

    public enum Protocols
    {
        Pcoip,
        DCV,
        NICEDCV
    }

    public enum DcvResourceType
    {
        Application,
        APP_BROKER
    }

    public enum DcvTransportType
    {
        AUTO,
        QUIC_ONLY,
        QUIC_UDP,
        TCP_ONLY
    }

    public enum DcvGatewayType
    {
        HTTP,
        Tcp
    }

    public enum DCVEndpointGatewayType
    {
        AGA,
        BELLATIAGlobalAccelerator
    }
}
