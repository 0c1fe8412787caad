/*
 * Keyboard mapping choices edited by the key settings dialog.
 */
namespace WorkSpacesClient.Common.UseCases.KeySettingsUseCase
{
    public class KeySettings
    {
        public bool? CmdToCtrlEnabled { get; set; }

        public bool? RightClickShortcutEnabled { get; set; }

        public bool OptionToAltEnabled { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Every member is a bool or a nullable bool, both value types, so the shallow
        /// MemberwiseClone yields an independent copy.
        /// </summary>
        public KeySettings DeepClone()
        {
            return (KeySettings)MemberwiseClone();
        }
    }
}
