/*
 * Shows a countdown of the seconds left before an idle disconnect. The presenter calls
 * SetRemainingTime, which stores the count and starts a one-second repeating NSTimer. Each tick
 * lowers the count and rewrites the text field, and the timer stops once the count reaches zero.
 * ViewWillAppear shows the stored count, and ViewWillDisappear invalidates any running timer.
 */
using Foundation;
using ObjCRuntime;
using System;
using System.CodeDom.Compiler;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.IdleDisconnectTimeout;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout
{
	[Register ("IdleDisconnectTimeoutController")]
	public partial class IdleDisconnectTimeoutController : BaseViewController<IIdleDisconnectTimeoutPresenterInput>, IIdleDisconnectTimeoutPresenterOutput
    {
        /// <summary>
        /// Holds at most one live timer; it is replaced on restart and set to null whenever it
        /// stops.
        /// </summary>
        private NSTimer _timer;
        private int _remainingTime;

        public override string Title => LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_TITLE;

        public IdleDisconnectTimeoutController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public IdleDisconnectTimeoutController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            this.idleDisconnectTimeoutTextField.StringValue = string.Format(LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_SECONDS_MESSAGE, _remainingTime);
            this.idleDisconnectTimeoutActionText.StringValue = LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_ACTION_MESSAGE;
        }

        public IdleDisconnectTimeoutController() : base("IdleDisconnectTimeout", NSBundle.MainBundle)
        {
			Initialize ();
		}

		private void Initialize ()
		{
		}

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
        }

        public void SetRemainingTime(int time)
        {
            _remainingTime = time;
            StartCountdownTimer();
        }

        private void StartCountdownTimer()
        {
            // Invalidating the old timer first stops repeated SetRemainingTime calls from stacking
            // timers, which would lower the count more than once per second.
            _timer?.Invalidate();
            _timer = NSTimer.CreateRepeatingScheduledTimer(
                TimeSpan.FromSeconds(1),
                CountDownTimer_Tick
            );
        }

        private void CountDownTimer_Tick(NSTimer timer)
        {
            // For example, SetRemainingTime(3) shows 2, 1 and 0 on the next three ticks, then the
            // timer stops.
            _remainingTime--;
            this.idleDisconnectTimeoutTextField.StringValue = string.Format(LocalizedStrings.IDLE_DISCONNECT_TIMEOUT_SECONDS_MESSAGE, _remainingTime);

            if (_remainingTime <= 0)
            {
                _timer?.Invalidate();
                _timer = null;
            }
        }

        public override void ViewWillDisappear()
        {
            // Stopping the timer here keeps ticks from updating the view after it has left the
            // screen.
            _timer?.Invalidate();
            _timer = null;
            base.ViewWillDisappear();
        }

        public new IdleDisconnectTimeout View => (IdleDisconnectTimeout)base.View;
    }
}
