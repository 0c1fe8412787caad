// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using System.CodeDom.Compiler;
using System.Linq;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
	partial class IncreaseVolumeSizeViewController
	{
		[Outlet]
		AppKit.NSButton CancelButton { get; set; }

		[Outlet]
		AppKit.NSTextField CurrentDiskSizeLabel { get; set; }

		[Outlet]
		AppKit.NSTextField IncreaseDiskSizeMessage { get; set; }

		[Outlet]
		AppKit.NSTextField IncreaseUserVolumeSizeLabel { get; set; }

		[Outlet]
		AppKit.NSTextField RootVolumeSizeLabel { get; set; }

		[Outlet]
		AppKit.NSButton IncreaseButton { get; set; }

		[Outlet]
		AppKit.NSTextView TestStr { get; set; }
		[Outlet]
		AppKit.NSTextField UserVolumeSizeLabel { get; set; }


		void ReleaseDesignerOutlets ()
		{
			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}

			if (CurrentDiskSizeLabel != null) {
				CurrentDiskSizeLabel.Dispose ();
				CurrentDiskSizeLabel = null;
			}

			if (IncreaseUserVolumeSizeLabel != null) {
				IncreaseUserVolumeSizeLabel.Dispose ();
				IncreaseUserVolumeSizeLabel = null;
			}

			if (IncreaseDiskSizeMessage != null) {
				IncreaseDiskSizeMessage.Dispose ();
				IncreaseDiskSizeMessage = null;
			}

			if (RootVolumeSizeLabel != null) {
				RootVolumeSizeLabel.Dispose ();
				RootVolumeSizeLabel = null;
			}

			if (IncreaseButton != null) {
				IncreaseButton.Dispose ();
				IncreaseButton = null;
			}

			if (TestStr != null) {
				TestStr.Dispose ();
				TestStr = null;
			}

			if (UserVolumeSizeLabel != null) {
				UserVolumeSizeLabel.Dispose ();
				UserVolumeSizeLabel = null;
			}
		}
	}
}
