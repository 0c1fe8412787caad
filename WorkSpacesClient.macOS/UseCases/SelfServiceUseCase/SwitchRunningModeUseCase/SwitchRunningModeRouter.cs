/*
 * Routes the switch-running-mode flow to its transition dialog through the injected DialogService.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase {
	public class SwitchRunningModeRouter : ISwitchRunningModeRouter
	{
		private readonly DialogService _dialogService;
		
		public SwitchRunningModeRouter(DialogService dialogService)
		{
			_dialogService = dialogService;
		}
		public void ShowTransitionPage(RunningMode newRunningMode)
		{
			// The callback hands the same target mode to both the view controller, which formats
			// it into its messages, and the presenter, so both sides hold one mode.
			_dialogService.ShowDialog<SwitchRunningModeTransitionViewController, SwitchRunningModeTransitionPresenter, ISwitchRunningModeTransitionPresenterInput, ISwitchRunningModeTransitionPresenterOutput>(
				false, ( vc, p ) =>
				{
					vc.SetNewRunningMode(newRunningMode);
					p.SetNewRunningMode(newRunningMode);
				}, false);
		}
	}
}
