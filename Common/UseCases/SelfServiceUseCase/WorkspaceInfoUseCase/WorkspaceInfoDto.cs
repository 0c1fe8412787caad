/*
 * Carries everything the workspace info view shows, filled in one step by WorkspaceInfoPresenter.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public class WorkspaceInfoDto
    {
        public string Username { get; set; }
        public string RegCode { get; set; }
        public string Region { get; set; }
        public string WorkspaceName { get; set; }
        public string WorkspaceId { get; set; }
        public string ResourceType { get; set; }
        public string ComputeType { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Available only when Status is exactly AVAILABLE; every other state maps to
        /// NotFunctioning.
        /// </summary>
        public StatusColor StatusColor { get; set; }
        /// <summary>
        /// Holds N/A, not null, when the service reports no address; Ipv6 follows the same rule.
        /// </summary>
        public string Ip { get; set; }
        public string Ipv6 { get; set; }
        public Protocols protocol { get; set; }
        public string protocolInfo { get; set; }
        /// <summary>
        /// Holds zero or one id: the current session's id, left out when it is null.
        /// </summary>
        public IEnumerable<string> SessionIds { get; set; }
        public string BellatiaTermsUrl { get; set; }
        public HealthCheckResultType HealthCheckStatus { get; set; }
        public int RoundTripTime { get; set; }
        public string DcvConnectionGatewayType { get; set; }
    }
}
