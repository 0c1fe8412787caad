using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout
{
	partial class IdleDisconnectTimeoutController
	{
		[Outlet]
		NSTextField idleDisconnectTimeoutTextField { get; set; }

		[Outlet]
		NSTextField idleDisconnectTimeoutActionText { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (idleDisconnectTimeoutTextField != null) {
				idleDisconnectTimeoutTextField.Dispose ();
				idleDisconnectTimeoutTextField = null;
			}

			if (idleDisconnectTimeoutActionText != null) {
				idleDisconnectTimeoutActionText.Dispose ();
				idleDisconnectTimeoutActionText = null;
			}
		}
	}
}
