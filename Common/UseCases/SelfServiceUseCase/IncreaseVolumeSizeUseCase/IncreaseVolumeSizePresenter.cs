/*
 * Offers the next volume increase a user may make without help and asks the service for it on
 * confirmation. BeginUseCase takes the cached workspace details, or refreshes them when there are
 * none, and shows both sizes. It then picks the first entry of Steps whose target lies above that
 * drive's current size. IncreaseVolumeSize sends the chosen drive at its new size and the other
 * drive unchanged, then closes the dialog and routes to the confirmation page.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    public class IncreaseVolumeSizePresenter : PresenterBase<IIncreaseVolumeSizePresenterOutput>, IIncreaseVolumeSizePresenterInput
    {
        // The steps a user may take alone: the user volume to 50 then 100 GiB, then the root volume from 80 to 175 GiB.
        private static readonly (DriveToIncrease Drive, int NewSize)[] Steps =
        {
            (DriveToIncrease.User, 50),
            (DriveToIncrease.User, 100),
            (DriveToIncrease.Root, 175)
        };

        private readonly SelfServiceInteractor _selfServiceInteractor;
        private readonly IIncreaseVolumeSizeRouter _router;
        private ResourceDetails _details;
        /// <summary>
        /// Null when no step is left or the details could not be read.
        /// </summary>
        private (DriveToIncrease Drive, int NewSize)? _step;

        public IncreaseVolumeSizePresenter(SelfServiceInteractor selfServiceInteractor, IIncreaseVolumeSizeRouter router)
        {
            _selfServiceInteractor = selfServiceInteractor;
            _router = router;
        }

        public enum DriveToIncrease
        {
            Root,
            User
        }

        public async void IncreaseVolumeSize()
        {
            // Without a chosen step there is nothing to send.
            if (_step is not { } step)
            {
                return;
            }
            var oldSize = CurrentSize(step.Drive);
            try
            {
                // Both sizes are always sent: with root 80 and user 50, the step to user 100 sends
                // root 80 and user 100.
                await _selfServiceInteractor.PerformAsync(new ResourceActionRequest
                {
                    Action = ResourceActionType.MODIFY_VOLUME_SIZE,
                    RootVolumeSizeGib = step.Drive == DriveToIncrease.Root ? step.NewSize : _details.RootVolumeSizeGib,
                    UserVolumeSizeGib = step.Drive == DriveToIncrease.User ? step.NewSize : _details.UserVolumeSizeGib
                });
                Output.CloseDialog();
                _router.ShowConfirmationPage(step.Drive, oldSize.ToString(), step.NewSize.ToString());
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
            }
        }

        public override async Task BeginUseCase()
        {
            try
            {
                _details = _selfServiceInteractor.Details ?? await _selfServiceInteractor.RefreshAsync();
            }
            catch (ResourceActionException e)
            {
                Output.ShowErrorWithoutRetry(SelfServiceInteractor.ToLocalizedMessage(e));
                return;
            }
            Output.SetCurrentVolumeSizes(_details.RootVolumeSizeGib.ToString(), _details.UserVolumeSizeGib.ToString());
            // The cast to a nullable tuple makes FirstOrDefault return null when no step fits; the
            // plain tuple would yield (Root, 0) and pass as a step. With root 80 and user 10, user
            // to 50 is chosen; with root 80 and user 100, root to 175.
            _step = Steps.Where(s => CurrentSize(s.Drive) < s.NewSize).Select(s => ((DriveToIncrease, int)?)s).FirstOrDefault();
            if (_step is { } step)
            {
                Output.SetNewVolumeSize(step.Drive.ToString(), CurrentSize(step.Drive).ToString(), step.NewSize.ToString());
            }
            else
            {
                // No step is left, e.g. root 175 and user 100.
                Output.SetMaximumUserVolumeSizeUi();
            }
        }

        private int CurrentSize(DriveToIncrease drive) =>
            drive == DriveToIncrease.Root ? _details.RootVolumeSizeGib : _details.UserVolumeSizeGib;
    }
}
