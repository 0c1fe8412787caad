using Foundation;

namespace WorkSpacesClient.macOS.UseCases.StreamingSettingsUseCase
{
    partial class StreamingSettingsViewController
    {
        [Outlet]
        AppKit.NSButton CancelButton { get; set; }

        [Outlet]
        AppKit.NSButton HighDpiCheckBox { get; set; }

        [Outlet]
        AppKit.NSTextField HighDpiDescription { get; set; }

        [Outlet]
        AppKit.NSButton LearnMoreLink { get; set; }

        [Outlet]
        AppKit.NSButton SaveButton { get; set; }

        [Action("Cancel:")]
        partial void Cancel(NSObject sender);

        [Action("Save:")]
        partial void Save(NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (CancelButton != null)
            {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (HighDpiCheckBox != null)
            {
                HighDpiCheckBox.Dispose();
                HighDpiCheckBox = null;
            }

            if (HighDpiDescription != null)
            {
                HighDpiDescription.Dispose();
                HighDpiDescription = null;
            }

            if (SaveButton != null)
            {
                SaveButton.Dispose();
                SaveButton = null;
            }

            if (LearnMoreLink != null)
            {
                LearnMoreLink.Dispose();
                LearnMoreLink = null;
            }
        }
    }
}
