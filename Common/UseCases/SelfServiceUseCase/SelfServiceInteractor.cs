/*
 * Wraps the resource-action gateway for the self-service presenters and holds the last workspace
 * details the gateway returned. Autofac calls Start once the container is built, and Start hooks
 * session state changes. RefreshAsync and PerformAsync both replace Details with the gateway's
 * answer. The static helpers convert between service strings and enum or display values.
 */
using System.Globalization;
using Autofac;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase
{
    // Keeps the details of the session's workspace (read when a session becomes active and after each action),
    // so that the self-service dialogs open with them at once.
    public class SelfServiceInteractor : IStartable
    {
        // resolved on first use: programs that never stream (the updater) register no HTTP client factory
        private readonly Lazy<IPerformResourceActionGateway> _gateway;
        private readonly IStateManager _stateManager;

        public SelfServiceInteractor(Lazy<IPerformResourceActionGateway> gateway, IStateManager stateManager)
        {
            _gateway = gateway;
            _stateManager = stateManager;
        }

        /// <summary>
        /// Null before the first read, and from each change of the active-session state until the
        /// next read completes.
        /// </summary>
        public ResourceDetails Details { get; private set; }

        public void Start()
        {
            _stateManager.StateChanged += OnStateChanged;
        }

        public async Task<ResourceDetails> RefreshAsync()
        {
            // ConfigureAwait(true) resumes on the caller's context, so presenters can update their
            // views after awaiting.
            return Details = await _gateway.Value.DescribeResourceAsync().ConfigureAwait(true);
        }

        public async Task<ResourceDetails> PerformAsync(ResourceActionRequest request)
        {
            return Details = await _gateway.Value.PerformResourceActionAsync(request).ConfigureAwait(true);
        }

        /// <summary>
        /// Underscores are removed and case is ignored, so "ALWAYS_ON" would match a member named
        /// AlwaysOn; null or no match gives null.
        /// </summary>
        public static RunningMode? ToRunningMode(string serviceValue) =>
            Enum.TryParse<RunningMode>(serviceValue?.Replace("_", ""), true, out var mode) ? mode : null;

        /// <summary>
        /// Puts an underscore before each capital except the first, then upper-cases: AlwaysOn
        /// gives "Always_On", then "ALWAYS_ON".
        /// </summary>
        public static string ToServiceValue(RunningMode mode) =>
            string.Concat(mode.ToString().Select((c, i) => i > 0 && char.IsUpper(c) ? "_" + c : c.ToString())).ToUpperInvariant();

        /// <summary>
        /// Any code other than these two falls back to the generic message.
        /// </summary>
        public static string ToLocalizedMessage(ResourceActionException error) => error.Code switch
        {
            ResourceActionException.InvalidState => LocalizedStrings.SELF_SERVICE_ERROR_INVALID_STATE,
            ResourceActionException.InvalidParameter => LocalizedStrings.SELF_SERVICE_ERROR_NOT_ALLOWED,
            _ => LocalizedStrings.SELF_SERVICE_ERROR_GENERIC
        };

        /// <summary>
        /// Underscores become spaces and each word is title-cased, so "POWER_PRO" gives "Power
        /// Pro"; null stays null.
        /// </summary>
        public static string ToShortComputeType(string computeType) =>
            computeType == null ? null : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(computeType.Replace('_', ' ').ToLowerInvariant());

        private async void OnStateChanged(object sender, StateChangedEventArgs args)
        {
            if (args.UpdatingState != WorkspaceAppState.IN_ACTIVE_SESSION)
            {
                return;
            }
            // Cleared on every change of this state, so a dialog does not open with the previous
            // session's workspace.
            Details = null;
            // Leaving the session stops here with Details null, while entering it reads fresh
            // details.
            if (!args.CurrentStates[WorkspaceAppState.IN_ACTIVE_SESSION])
            {
                return;
            }
            try
            {
                var details = await RefreshAsync();
                Log.Info("Workspace {0} of the session is {1} ({2}, {3}, root {4} GiB, user {5} GiB)", details.ResourceId, details.State,
                    details.ComputeType, details.RunningMode, details.RootVolumeSizeGib, details.UserVolumeSizeGib);
            }
            catch (ResourceActionException e)
            {
                // A failed read is only logged, and Details stays null.
                Log.Warning("Workspace details could not be read: {0} {1}", e.Code, e.Message);
            }
        }
    }
}
