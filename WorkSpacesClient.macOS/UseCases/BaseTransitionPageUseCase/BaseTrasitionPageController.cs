/*
 * Provides a generic base controller for transition screens that show a spinning status icon and a
 * title while a presenter works. ViewWillAppear starts the spinner on the StatusIcon outlet, and
 * ViewDidAppear moves keyboard focus to the title. Both outlets must be connected by the nib
 * before the view appears. SetTitle updates the visible text and also asks VoiceOver to announce
 * it.
 */
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using AppKit;
using WorkSpacesClient.macOS.Util;

namespace WorkSpacesClient.macOS.UseCases.BaseTransitionPageUseCase
{
    [Register("BaseTrasitionPageController")]
    public class BaseTrasitionPageController<T> : BaseViewController<T>, IBaseTransitionPresenterOutput
        where T : class, IBaseTransitionPresenterInput
    {
        public BaseTrasitionPageController (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public BaseTrasitionPageController (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

        /// <summary>
        /// Loads the nib named BaseTrasitionPage from the main bundle, which supplies the
        /// StatusIcon and StatusTitle outlets.
        /// </summary>
        public BaseTrasitionPageController () : base("BaseTrasitionPage", NSBundle.MainBundle)
        {
            Initialize ();
        }
        void Initialize ()
        {

        }
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            AnimationUtils.StartSpinningAnimation(StatusIcon, View, NSImage.ImageNamed("spinner"));
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Focus goes to the title so keyboard and screen reader users start on the status
            // text.
            StatusTitle.BecomeFirstResponder();
        }

        [Outlet]
        protected NSImageView StatusIcon { get; set; }

        [Outlet]
        protected NSTextField StatusTitle { get; set; }

        public void SetTitle(string title)
        {
            StatusTitle.StringValue = title;

            // The announcement carries the same title text at high priority, so screen reader
            // users hear each status change without moving focus.
            var userInfo = new NSDictionary(NSAccessibilityNotificationUserInfoKeys.AnnouncementKey, new NSString(title),
                NSAccessibilityNotificationUserInfoKeys.PriorityKey,
                NSAccessibilityPriorityLevel.High);

            NSAccessibility.PostNotification(View.Window, NSAccessibilityElement.AnnouncementRequestedNotification, userInfo);
        }

        public new BaseTrasitionPage View
        {
            get { return (BaseTrasitionPage)base.View; }
        }

        void ReleaseDesignerOutlets()
        {
            if (StatusIcon != null)
            {
                StatusIcon.Dispose();
                StatusIcon = null;
            }

            if (StatusTitle != null)
            {
                StatusTitle.Dispose();
                StatusTitle = null;
            }
        }
    }
}
