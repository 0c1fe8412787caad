// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using System.CodeDom.Compiler;
using System.Linq;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
	partial class ChangeComputeTypeViewController
	{
		[Outlet]
		AppKit.NSButton CancelButton { get; set; }

		[Outlet]
		AppKit.NSTextField ChangeComputeTypeMessage { get; set; }

		[Outlet]
		AppKit.NSTableView ComputeTypeList { get; set; }

		[Outlet]
		AppKit.NSTextField CurrentComputeType { get; set; }

		[Outlet]
		AppKit.NSTextField CurrentComputeTypeValue { get; set; }

		[Outlet]
		AppKit.NSButton UpdateButton { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}

			if (ChangeComputeTypeMessage != null) {
				ChangeComputeTypeMessage.Dispose ();
				ChangeComputeTypeMessage = null;
			}

			if (ComputeTypeList != null) {
				ComputeTypeList.Dispose ();
				ComputeTypeList = null;
			}

			if (CurrentComputeType != null) {
				CurrentComputeType.Dispose ();
				CurrentComputeType = null;
			}

			if (CurrentComputeTypeValue != null) {
				CurrentComputeTypeValue.Dispose ();
				CurrentComputeTypeValue = null;
			}

			if (UpdateButton != null) {
				UpdateButton.Dispose ();
				UpdateButton = null;
			}
		}
	}
}
