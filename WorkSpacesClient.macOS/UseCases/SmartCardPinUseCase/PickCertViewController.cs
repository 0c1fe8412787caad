/*
 * Shows a dialog that lets the user pick one certificate name and reports the choice through a
 * TaskCompletionSource. The caller must hand over the promise and the name list before the view
 * appears. ViewWillAppear fills the popup from the list, and Submit completes the promise with the
 * selected title and closes the window. Any other way of leaving the view cancels a promise that
 * is still pending.
 */
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using System;
using System.Security;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using AppKit;
using WorkSpacesClient.macOS.UI;
using Foundation;
using ObjCRuntime;
using System.Threading.Tasks;

namespace WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase
{ 
    [Register("PickCertViewController")]
    public class PickCertViewController : BaseViewController<ISmartCardPinPresenterInput>, ISmartCardPinPresenterOutput
    {
        private TaskCompletionSource<string> _certNamePromise;
        private string[] _certNames;
        public override string Title => "Choose certificate";

        #region constructors

        public PickCertViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PickCertViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public PickCertViewController() : base("PickCertView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        #endregion

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            CertPicker.RemoveAllItems();
            // _certNames must be set through SetCertNames before the view appears; a null array
            // makes this loop throw, and an empty one leaves the popup with no items.
            foreach (var name in _certNames)
            {
                var item = new NSMenuItem
                {
                    Title = name,
                    AttributedTitle = new NSAttributedString(name)
                };
                CertPicker.Menu.AddItem(item);
            }
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();

            if (_certNamePromise != null)
            {
                // Reached only when Submit did not run first, since Submit clears the field; the
                // awaiting caller then sees a canceled task.
                _certNamePromise.SetCanceled();
            }
        }

        public void SetCertNamePromise(TaskCompletionSource<string> certNamePromise)
        {
            _certNamePromise = certNamePromise;
        }

        public void SetCertNames(string[] names)
        {
            _certNames = names;
        }

        public new PickCertView View => (PickCertView)base.View;

        public void SetCobrandingAssets(PlatformWsAssetsDto assetDto, ClientBrandingDto dto, string legalTextViewer)
        {
        }

        #region IBO

        [Outlet]
        NSPopUpButton CertPicker { get; set; }

        [Action("OnSubmitClick:")]
        void OnSubmitClick(AppKit.NSButton sender)
        {
            if (_certNamePromise != null)
            {
                _certNamePromise.SetResult(CertPicker.SelectedItem.Title);
                // Clearing the field stops ViewWillDisappear, triggered by the Close below, from
                // trying to cancel a task that already has a result, which would throw.
                _certNamePromise = null;
            }

            View.Window.Close();
        }

        void ReleaseDesignerOutlets()
        {
            if (CertPicker != null)
            {
                CertPicker.Dispose();
                CertPicker = null;
            }
        }

        #endregion
    }
}
