using Foundation;
using System.CodeDom.Compiler;

namespace WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase
{
	partial class DesktopDeviceRedirectionViewController
	{
		[Outlet]
		DesktopDeviceRedirectionView _deviceRedirectionView { get; set; }

		[Outlet]
		AppKit.NSButton DeviceRedirectionCancelButton { get; set; }

		[Outlet]
		AppKit.NSTextField DeviceRedirectionHeaderLabel { get; set; }		

		[Outlet]
		AppKit.NSButton DeviceRedirectionSaveButton { get; set; }

		[Outlet]
		AppKit.NSScrollView DeviceRedirectionTableScrollView { get; set; }

		[Outlet]
		AppKit.NSTableView DeviceRedirectionTableView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_deviceRedirectionView != null) {
				_deviceRedirectionView.Dispose ();
				_deviceRedirectionView = null;
			}

			if (DeviceRedirectionCancelButton != null) {
				DeviceRedirectionCancelButton.Dispose ();
				DeviceRedirectionCancelButton = null;
			}

			if (DeviceRedirectionHeaderLabel != null) {
				DeviceRedirectionHeaderLabel.Dispose ();
				DeviceRedirectionHeaderLabel = null;
			}

			if (DeviceRedirectionSaveButton != null) {
				DeviceRedirectionSaveButton.Dispose ();
				DeviceRedirectionSaveButton = null;
			}

			if (DeviceRedirectionTableView != null) {
				DeviceRedirectionTableView.Dispose ();
				DeviceRedirectionTableView = null;
			}

			if (DeviceRedirectionTableScrollView != null) {
				DeviceRedirectionTableScrollView.Dispose ();
				DeviceRedirectionTableScrollView = null;
			}
		}
	}
}
