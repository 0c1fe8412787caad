/*
 * Data shapes for the menu tree passed to the view: MenuDto nodes nest through MenuItems, and a
 * click returns an item's ActionName and ActionHandler as an ActionContext.
 */
namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public enum EnhancedBool
    {
        False,
        True
    }

    public enum MenuIdentifier
    {
        MNU_APP,
        MNU_ABOUT,
        MNU_FILE_EXIT,
        MNU_SETTINGS,
        MNU_MANAGE_LOGIN,
        MNU_CHANGE_REGISTRATION,
        MNU_CHANGE_LANGUAGE,
        MNU_PROXY,
        MNU_STREAMING_SETTINGS,
        MNU_KEY_SETTINGS,
        MNU_AUTO_LOG_UPLOAD,
        MNU_CONNECTIONS,
        MNU_DEVICES,
        SwitchFullScreen,
        MNU_SEND_CTRL_ALT_DEL,
        MNU_DISCONNECT,
        MNU_HEALTH_CHECK,
        MNU_MY_WORKSPACE,
        MNU_WORKSPACE_INFO,
        MNU_REBOOT,
        MNU_REBUILD,
        MNU_CHANGE_COMPUTE_TYPE,
        MNU_INCREASE_VOLUME_SIZE,
        MNU_SWITCH_RUNNING_MODE,
        MNU_END_SESSION,
        MNU_SUPPORT,
        MNU_SEND_FEEDBACK,
        MNU_USER_GUIDE
    }

    public class MenuDto
    {
        public MenuIdentifier MenuId { get; set; }

        /// <summary>
        /// Position among siblings, counted from 0 and including separators, assigned by the
        /// interactor when the tree is built.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Resource key; Text holds its localized string and is refilled from it each time the menu
        /// is fetched.
        /// </summary>
        public string TextId { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Defaults to True, so nodes the interactor never updates, such as headers and separators,
        /// stay visible and enabled.
        /// </summary>
        public EnhancedBool Visible { get; set; } = EnhancedBool.True;

        public EnhancedBool Enabled { get; set; } = EnhancedBool.True;

        public bool IsSeparator { get; set; }

        public string ActionName { get; set; }

        public string ActionHandler { get; set; }

        /// <summary>
        /// Starts empty rather than null, so recursive walks over leaf items need no null check.
        /// </summary>
        public List<MenuDto> MenuItems { get; set; } = new List<MenuDto>();
    }

    public class MenusDto
    {
        public List<MenuDto> Menu { get; set; } = new List<MenuDto>();
    }

    public class ActionContext
    {
        public string ActionName { get; set; }

        public string ActionHandler { get; set; }
    }
}
