using Foundation;
using System;
using System.CodeDom.Compiler;

namespace WorkSpacesClient.macOS.UseCases.ChangeLanguageUseCase
{
	partial class ChangeLanguageViewController
	{
		[Outlet]
		AppKit.NSButton CancelButton { get; set; }

		[Outlet]
		AppKit.NSButton SaveButton { get; set; }

		[Outlet]
		AppKit.NSComboBox SelectLanguageComboBox { get; set; }

		[Outlet]
		AppKit.NSTextField SelectLanguageLabel { get; set; }

		[Action ("CancelButtonPressed:")]
		partial void CancelButtonPressed (Foundation.NSObject sender);

		[Action ("SaveButtonPressed:")]
		partial void SaveButtonPressed (Foundation.NSObject sender);

		void ReleaseDesignerOutlets ()
		{
			if (SelectLanguageComboBox != null) {
				SelectLanguageComboBox.Dispose ();
				SelectLanguageComboBox = null;
			}

			if (SelectLanguageLabel != null) {
				SelectLanguageLabel.Dispose ();
				SelectLanguageLabel = null;
			}

			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}

			if (SaveButton != null) {
				SaveButton.Dispose ();
				SaveButton = null;
			}
		}
	}
}
