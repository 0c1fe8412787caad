/*
 * Runs the device redirection dialog, where the user chooses for each listed device whether it
 * stays local or is redirected to the remote session. The presenter supplies the list through
 * SetDeviceList. The controller acts as the table's data source and delegate and builds one cell
 * per row, keeping each cell so ViewDidLayout can chain keyboard focus through their combo boxes.
 * Each cell reports selection changes to DeviceRedirectionChanged. Save sends the edited list to
 * the presenter and closes the window; Cancel only closes it.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using CoreFoundation;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase
{
	[Register ("DesktopDeviceRedirectionViewController")]
	public partial class DesktopDeviceRedirectionViewController : BaseViewController<IDesktopDeviceRedirectionPresenterInput>, 
		IDesktopDeviceRedirectionPresenterOutput, INSTableViewDelegate, INSTableViewDataSource
	{
        private ActionContext _actionContext;
		/// <summary>
		/// Starts empty in Initialize so the table can ask for a row count before the presenter
		/// supplies devices.
		/// </summary>
		private List<DeviceRedirectionDTO> _deviceList;
        private const string TABLE_CELL_VIEW_IDENTIFIER = "DRTableViewCell";
        public override string Title { get { return LocalizedStrings.DEVICES_DIALOG; } }
             

        /// <summary>
        /// Cell views indexed by row, used only to wire keyboard navigation between their combo
        /// boxes.
        /// </summary>
        private List<DeviceRedirectionTableCellView> _cellViews = new List<DeviceRedirectionTableCellView>();
        /// <summary>
        /// Ensures the first combo box receives focus once, not on every layout pass.
        /// </summary>
        private bool _isInitialFocusSet;
		public DesktopDeviceRedirectionViewController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public DesktopDeviceRedirectionViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public DesktopDeviceRedirectionViewController () : base ("DesktopDeviceRedirectionView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
		{
			_deviceList = new List<DeviceRedirectionDTO>();
		}

		public new DesktopDeviceRedirectionView View {
			get { return (DesktopDeviceRedirectionView)base.View; }
		}

		public override void ViewWillAppear ()
		{
			base.ViewWillAppear ();

			DeviceRedirectionTableView.DataSource = this;
			DeviceRedirectionTableView.Delegate = this;

			DeviceRedirectionTableView.AccessibilityElement = false;

			DeviceRedirectionHeaderLabel.StringValue = LocalizedStrings.DESKTOP_DEVICE_REDIRECTION_HEADER;

            DeviceRedirectionSaveButton.Title = LocalizedStrings.SAVE_BUTTON;
            DeviceRedirectionCancelButton.Title = LocalizedStrings.CANCEL_BUTTON;

            // The data source and delegate must be assigned before this reload so that the rows
            // come from this controller.
            DeviceRedirectionTableView.ReloadData();
            DeviceRedirectionTableView.SelectionHighlightStyle = NSTableViewSelectionHighlightStyle.None;

            DeviceRedirectionTableView.AccessibilityTitle = LocalizedStrings.DESKTOP_DEVICE_REDIRECTION_HEADER;

            DeviceRedirectionTableScrollView.AccessibilityElement = false;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            View.Window.Title = LocalizedStrings.DESKTOP_DEVICE_REDIRECTION_DEVICES;
        }

        public override void ViewDidLayout ()
		{
			base.ViewDidLayout ();

            if (_cellViews.Count > 0)
            {
                var count = _cellViews.Count;

                for (int i = 0; i < count; i++)
                {
                    // Each combo box tabs to the next row's combo box, and the last one tabs to
                    // Cancel; with three rows, 0 goes to 1, 1 goes to 2, and 2 goes to the Cancel
                    // button.
                    var nextKeyView = i + 1 >= count ? (NSView)DeviceRedirectionCancelButton : _cellViews[i + 1].DeviceRedirectionComboBox;

                    _cellViews[i].DeviceRedirectionComboBox.NextKeyView = nextKeyView;
                }

                // Layout runs repeatedly, so the flag stops later passes from pulling focus back
                // to the first row.
                if (!_isInitialFocusSet)
                {
                    _cellViews[0].DeviceRedirectionComboBox.BecomeFirstResponder();
                    _isInitialFocusSet = true;
                }
            }
        }

        public void Initialize(ActionContext actionContext)
        {
            _actionContext = actionContext;
        }

        public void SetDeviceList(List<DeviceRedirectionDTO> deviceList)
        {
            _deviceList = deviceList;
            DeviceRedirectionTableView.ReloadData();
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
        }

        [Export("numberOfRowsInTableView:")]
        public nint GetRowCount(NSTableView tableView)
        {
            return _deviceList.Count;
        }

        [Export("tableView:viewForTableColumn:row:")]
        public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // MakeView returns a reusable cell matching the identifier when one exists; otherwise
            // a bare cell is created in code.
            var cellView = (DeviceRedirectionTableCellView)tableView.MakeView(TABLE_CELL_VIEW_IDENTIFIER, this);

            if (cellView == null)
            {
                cellView = new DeviceRedirectionTableCellView();
            }

            var viewItem = _deviceList[(int)row];

            if (viewItem.DeviceType == RedirectedDeviceType.DEVICE_TYPE_WEBCAM)
            {
                cellView.DeviceImageView.Image = NSImage.ImageNamed("device_video.png");
            }
            else
            {
                cellView.DeviceImageView.Image = null;
            }

            cellView.DeviceNameLabel.StringValue = viewItem.DeviceFriendlyName;
            cellView.AccessibilityTitle = viewItem.DeviceFriendlyName;

            // Reused cells already hold the two options, so options are added only to an empty
            // combo box. This keeps index 0 as local and index 1 as remote.
            if(cellView.DeviceRedirectionComboBox.Count == 0)
            {
                cellView.DeviceRedirectionComboBox.Add(new NSString(LocalizedStrings.DEV_USE_LOCAL_COMBO_ITEM));
                cellView.DeviceRedirectionComboBox.Add(new NSString(LocalizedStrings.DEV_USE_REMOTE_COMBO_ITEM));
            }

            // Maps the model to a combo index: a device redirected to remote selects 1, otherwise
            // 0.
            int selectedIndex = 0;

            if (viewItem.DeviceRedirectToRemote)
            {
                selectedIndex = 1;
            }

            cellView.Index = (int)row;
            cellView.DeviceRedirectionComboBox.Delegate = cellView;
            // The selection is set asynchronously on the main queue, so it happens after this
            // method has returned the cell.
            DispatchQueue.MainQueue.DispatchAsync(() => {
                cellView.DeviceRedirectionComboBox.SelectItem(selectedIndex);
            });


            cellView.DeviceRedirectionComboBox.AccessibilityLabel = viewItem.DeviceFriendlyName;

            // A weak reference lets the cell call back into this controller without keeping the
            // controller alive.
            cellView.Delegate = new WeakReference(this);
            cellView.AccessibilityElement = true;

            if (row < _cellViews.Count)
            {
                _cellViews[(int)row] = cellView;
            }
            else
            {
                _cellViews.Add(cellView);
            }

            return cellView;
        }

		private void Close()
		{
			View.Window.Close ();
		}

		/// <summary>
		/// Collects the row indexes of devices of the given type that are currently set to remote.
		/// </summary>
		List<int> GetRedirectedDeviceIndexesOfType(RedirectedDeviceType deviceType)
		{
			var list = new List<int>();

			for (var i = 0; i < _deviceList.Count; i++)
			{
				if (_deviceList[i].DeviceType == deviceType &&
					_deviceList[i].DeviceRedirectToRemote)
				{
					list.Add(i);
				}
			}

			return list;
		}

		void DisableRedirectionDevicesAtIndexes(List<int> rowIndexesToDisable)
		{
			foreach (var rowIndex in rowIndexesToDisable)
			{
				if (_deviceList.Count > rowIndex)
				{
					_deviceList[rowIndex].DeviceRedirectToRemote = false;
				}
			}
		}

		public void DeviceRedirectionChanged(int index, bool enabled)
		{
			// Returns early when a selection matches the stored state, so it does no work and no
			// reload.
			if (_deviceList[index].DeviceRedirectToRemote == enabled) return;
			if (enabled)
			{
				// Enabling a device first turns off every other remote device of the same type.
				// For example, with webcam A remote and webcam B local, choosing remote for B sets
				// A to local and then B to remote.
				DisableRedirectionDevicesAtIndexes(GetRedirectedDeviceIndexesOfType(_deviceList[index].DeviceType));
			}
			_deviceList[index].DeviceRedirectToRemote = enabled;
			DeviceRedirectionTableView.ReloadData();
		}

        public void ShowDeviceDriverInstallUi(bool shouldShow)
        {
        }

        public void ShowDeviceDriverUpdateUi(bool shouldShow)
        {
        }
		#region Action handlers

		[Action ("OnCancelClicked:")]
		void OnCancelClicked (NSObject sender)
		{
			Close ();
		}

		[Action ("OnSaveClicked:")]
		void OnSaveClicked (NSObject sender)
		{
			// The edited list goes to the presenter before the window closes; Cancel skips this
			// step.
			Presenter.UpdateDevicesState(_deviceList, false);
			Close ();
		}
		#endregion
	}
}
