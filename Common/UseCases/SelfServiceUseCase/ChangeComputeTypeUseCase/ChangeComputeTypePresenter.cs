/*
 * Lets the user pick a new compute type for the session's workspace. BeginUseCase always reads
 * fresh details and keeps the offered types with their vCPU and memory figures. It then shows
 * their names, with the current type in short form. ChangeComputeType sends the change and, on
 * success, closes the dialog and routes to the workspace status view. A service error becomes a
 * localized message and leaves the dialog open.
 */
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using SelfService = WorkSpacesClient.Common.Constants.Constants.SelfService;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public class ChangeComputeTypePresenter : PresenterBase<IChangeComputeTypePresenterOutput>, IChangeComputeTypePresenterInput
    {
        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly IInSessionRouter _inSessionRouter;
        /// <summary>
        /// Empty until BeginUseCase succeeds, so every description is an empty string before then.
        /// </summary>
        private List<ComputeTypeDescription> _computeTypes = new List<ComputeTypeDescription>();

        public ChangeComputeTypePresenter(SelfServiceInteractor selfServiceInteractor, IInSessionRouter inSessionRouter)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _inSessionRouter = inSessionRouter;
        }

        public async void ChangeComputeType(string computeType)
        {
            try
            {
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest
                {
                    Action = ResourceActionType.MODIFY_COMPUTE_TYPE,
                    ComputeType = computeType
                });
                Output.CloseDialog();
                _inSessionRouter.NavigateToDisplayWorkspaceStatusUseCase(SelfService.Action.ChangeComputeType);
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }

        public string GetShortComputeType(string computeType)
        {
            return SelfServiceInteractor.ToShortComputeType(computeType);
        }

        public string GetComputeTypeDescription(string computeType)
        {
            // Names are matched exactly; an unknown name gives "" rather than an error.
            var description = _computeTypes.FirstOrDefault(c => c.Name == computeType);
            return description == null ? "" : string.Format(LocalizedStrings.COMPUTE_TYPE_DESCRIPTION, description.Vcpu, description.MemoryGib);
        }

        public override async Task BeginUseCase()
        {
            try
            {
                var details = await _selfServiceInteractor.RefreshAsync();
                _computeTypes = details.ComputeTypes;
                // The list holds full type names while the current type is passed in short form,
                // e.g. "POWER_PRO" as "Power Pro".
                Output.SetComputeTypeList(_computeTypes.Select(c => c.Name).ToList(), GetShortComputeType(details.ComputeType));
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }
    }
}
