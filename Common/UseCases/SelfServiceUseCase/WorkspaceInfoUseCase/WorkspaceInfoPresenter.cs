/*
 * Builds the workspace information page. It refreshes the workspace details through the
 * self-service interactor, then combines them with the first saved registration, the current
 * session, the latest health-check result and the protocol settings into one WorkspaceInfoDto. A
 * failed refresh shows a localized error without retry and sends nothing else to the view. The
 * view receives the data once, when the use case begins; nothing here updates it later.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    public class WorkspaceInfoPresenter : PresenterBase<IWorkspaceInfoPresenterOutput>, IWorkspaceInfoPresenterInput
    {
        /// <summary>
        /// Shown in place of a missing IPv4 or IPv6 address.
        /// </summary>
        private const string NotAvailable = "N/A";

        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly HealthCheckInteractor _healthCheckInteractor;
        private readonly ProtocolManager _protocolManager;

        public WorkspaceInfoPresenter(SelfServiceInteractor selfServiceInteractor, ISessionManager sessionManager,
            ISettingsInteractor settingsInteractor, HealthCheckInteractor healthCheckInteractor, ProtocolManager protocolManager)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _sessionManager = sessionManager;
            _settingsInteractor = settingsInteractor;
            _healthCheckInteractor = healthCheckInteractor;
            _protocolManager = protocolManager;
        }

        public override async Task BeginUseCase()
        {
            ResourceDetails details;
            try
            {
                details = await _selfServiceInteractor.RefreshAsync();
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
                return;
            }
            // Only the first saved registration is used; with none saved, RegCode and Region stay
            // null.
            var registration = _settingsInteractor.GetRegistrations().FirstOrDefault();
            var session = _sessionManager.CurrentSession;
            // Last() needs at least one entry in Statuses, so an empty list throws here before
            // anything is sent to the view.
            var healthCheck = _healthCheckInteractor.Statuses.Last();
            // The session must be non-null here. protocolInfo puts a space before the connection
            // type and trims the end, so a type T gives " T" and a null adapter or type gives an
            // empty string. An Idle health check is shown as InProgress, and the round-trip time
            // is cast to int.
            Output.SetWorkspaceInfo(new WorkspaceInfoDto
            {
                Username = _sessionManager.UserName,
                RegCode = registration?.RegistrationCode,
                Region = registration?.Region?.EndpointRegion,
                WorkspaceName = details.ResourceName,
                WorkspaceId = details.ResourceId,
                ResourceType = details.ResourceType,
                ComputeType = SelfServiceInteractor.ToShortComputeType(details.ComputeType),
                Status = details.State,
                StatusColor = details.State == "AVAILABLE" ? StatusColor.Available : StatusColor.NotFunctioning,
                Ip = details.IpAddress ?? NotAvailable,
                Ipv6 = details.Ipv6Address ?? NotAvailable,
                protocol = session.StreamableResource.Protocol,
                protocolInfo = $" {_protocolManager.SettingsAdapter?.ConnectionType}".TrimEnd(),
                SessionIds = new[] { session.SessionId }.Where(id => id != null),
                HealthCheckStatus = healthCheck == HealthCheckResultType.Idle ? HealthCheckResultType.InProgress : healthCheck,
                RoundTripTime = (int)_healthCheckInteractor.RoundTripTime,
                DcvConnectionGatewayType = session.DcvConnectionEndpoint?.gatewayType
            });
        }
    }
}
