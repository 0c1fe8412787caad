using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UseCases.KeySettingsUseCase;

partial class KeySettingsViewController
{
    [Outlet]
    NSButton CancelButton { get; set; }

    [Outlet]
    NSButton CmdToCtrlCheckBox { get; set; }

    [Outlet]
    NSButton RightClickShortcutCheckBox { get; set; }

    [Outlet]
    NSButton OptionToAltCheckBox { get; set; }

    [Outlet]
    NSButton SaveButton { get; set; }

    void ReleaseDesignerOutlets()
    {
        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }

        if (CmdToCtrlCheckBox != null)
        {
            CmdToCtrlCheckBox.Dispose();
            CmdToCtrlCheckBox = null;
        }

        if (RightClickShortcutCheckBox != null)
        {
            RightClickShortcutCheckBox.Dispose();
            RightClickShortcutCheckBox = null;
        }

        if (OptionToAltCheckBox != null)
        {
            OptionToAltCheckBox.Dispose();
            OptionToAltCheckBox = null;
        }

        if (SaveButton != null)
        {
            SaveButton.Dispose();
            SaveButton = null;
        }
    }
}
