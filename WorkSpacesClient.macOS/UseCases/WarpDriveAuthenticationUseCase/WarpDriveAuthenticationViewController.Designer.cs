// WARNING
//
// This file has been generated automatically by Xamarin Studio Community to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase
{
	partial class WarpDriveAuthenticationViewController
	{
		[Outlet]
		AppKit.NSImageView BackgroundImageView { get; set; }

		[Outlet]
		AppKit.NSButton ChangeRegistrationCodeButton { get; set; }

		[Outlet]
		AppKit.NSTextField ConnectionAliasLabel { get; set; }

		[Outlet]
		AppKit.NSTextField FocusPlaceholder { get; set; }

		[Outlet]
		AppKit.NSTextField LegalBannerDescription { get; set; }

		[Outlet]
		WebKit.WKWebView LegalTextWebView { get; set; }

		[Outlet]
		AppKit.NSImageView LogoImageView { get; set; }

		[Outlet]
		AppKit.NSBox MRRInfoBox { get; set; }

		[Outlet]
		AppKit.NSButton RememberMeButton { get; set; }

		[Outlet]
		WebKit.WKWebView WebView { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (BackgroundImageView != null) {
				BackgroundImageView.Dispose ();
				BackgroundImageView = null;
			}

			if (ChangeRegistrationCodeButton != null) {
				ChangeRegistrationCodeButton.Dispose ();
				ChangeRegistrationCodeButton = null;
			}

			if (ConnectionAliasLabel != null) {
				ConnectionAliasLabel.Dispose ();
				ConnectionAliasLabel = null;
			}

			if (FocusPlaceholder != null) {
				FocusPlaceholder.Dispose ();
				FocusPlaceholder = null;
			}

			if (LegalBannerDescription != null) {
				LegalBannerDescription.Dispose ();
				LegalBannerDescription = null;
			}

			if (LegalTextWebView != null) {
				LegalTextWebView.Dispose ();
				LegalTextWebView = null;
			}

			if (LogoImageView != null) {
				LogoImageView.Dispose ();
				LogoImageView = null;
			}

			if (RememberMeButton != null) {
				RememberMeButton.Dispose ();
				RememberMeButton = null;
			}

			if (WebView != null) {
				WebView.Dispose ();
				WebView = null;
			}

			if (MRRInfoBox != null) {
				MRRInfoBox.Dispose ();
				MRRInfoBox = null;
			}
		}
	}
}
