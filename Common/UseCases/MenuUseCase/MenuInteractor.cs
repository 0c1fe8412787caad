/*
 * Owns the application menu: BuildMenus creates the whole tree once and, as a side effect, fills a
 * table from each clickable item's MenuIdentifier to its action and session requirement. GetMenus
 * refreshes localized text and enabled state on that same tree and returns it, and ExecuteAction
 * parses a clicked item's ActionName back into a MenuIdentifier to run the matching action.
 * MenuChanged fires on workspace state changes, language changes and text updates so the view can
 * fetch the menu again.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public class MenuInteractor
    {
        /// <summary>
        /// Handler names stamped on each item's ActionHandler; ExecuteAction only logs them and
        /// dispatches through the action table instead.
        /// </summary>
        private const string RouterHandler = "MenuRouter";
        private const string WindowManagerHandler = "WindowManager";

        /// <summary>
        /// Lazy so building the menu does not resolve these; the lambdas read Value only when a
        /// click runs them.
        /// </summary>
        private readonly Lazy<IMenuRouter> _router;
        private readonly Lazy<IToggleFullScreenMenuAction> _fullScreenAction;
        private readonly Lazy<IDisconnectWorkspaceMenuAction> _disconnectAction;
        private readonly Lazy<ISendCtrlAltDeleteMenuAction> _ctrlAltDeleteAction;
        private readonly IStateManager _stateManager;
        /// <summary>
        /// Filled by Item during BuildMenus; RequiresSession marks actions that are enabled only in
        /// an active session.
        /// </summary>
        private readonly Dictionary<MenuIdentifier, (Action<ActionContext> Execute, bool RequiresSession)> _actions =
            new Dictionary<MenuIdentifier, (Action<ActionContext>, bool)>();
        /// <summary>
        /// The single tree every GetMenus call mutates and returns, so all callers share the same
        /// objects.
        /// </summary>
        private readonly MenusDto _menus;

        public MenuInteractor(Lazy<IMenuRouter> router, Lazy<IToggleFullScreenMenuAction> fullScreenAction,
            Lazy<IDisconnectWorkspaceMenuAction> disconnectAction, Lazy<ISendCtrlAltDeleteMenuAction> ctrlAltDeleteAction,
            IStateManager stateManager, ILocalizationManager localizationManager)
        {
            _router = router;
            _fullScreenAction = fullScreenAction;
            _disconnectAction = disconnectAction;
            _ctrlAltDeleteAction = ctrlAltDeleteAction;
            _stateManager = stateManager;
            // The action table's field initializer has already run, so Item can register into it
            // while the tree is built.
            _menus = BuildMenus();
            // Either a state change or a language change can alter enabled flags or text, so both
            // simply re-raise MenuChanged.
            _stateManager.StateChanged += (sender, args) => MenuChanged?.Invoke(this, EventArgs.Empty);
            localizationManager.LanguageChanged += (sender, args) => MenuChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler MenuChanged;

        private IMenuRouter Router => _router.Value;

        public MenusDto GetMenus()
        {
            var inSession = _stateManager.WorkspaceAppStates[WorkspaceAppState.IN_ACTIVE_SESSION];
            // Pre-order walk over every node, headers and separators included.
            foreach (var item in AllItems(_menus.Menu))
            {
                // Headers are localized too; separators have no TextId and get null Text.
                item.Text = Localize(item.TextId);
                // Separators carry the default MenuId, MNU_APP, so the IsSeparator test keeps them
                // from ever taking a registered item's state; headers have no entry and keep their
                // Enabled value.
                if (_actions.TryGetValue(item.MenuId, out var action) && !item.IsSeparator)
                {
                    // Reads as (!RequiresSession || inSession) ? True : False, since || binds
                    // tighter than the conditional; for example MNU_REBOOT is False outside a
                    // session while MNU_ABOUT is always True.
                    item.Enabled = !action.RequiresSession || inSession ? EnhancedBool.True : EnhancedBool.False;
                }
            }
            return _menus;
        }

        /// <summary>
        /// Only TextId changes here; the new text is resolved by the next GetMenus, which
        /// MenuChanged listeners call.
        /// </summary>
        public void UpdateMenuText(MenuIdentifier menuId, string textId)
        {
            foreach (var item in AllItems(_menus.Menu).Where(i => i.MenuId == menuId && !i.IsSeparator))
            {
                item.TextId = textId;
            }
            MenuChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ExecuteAction(ActionContext actionContext)
        {
            // A null or unknown name fails to parse, and a name that parses but has no registered
            // action, such as a header's MNU_SETTINGS, is rejected too; numeric strings parse as
            // well, so "12" reaches MNU_DEVICES.
            if (!Enum.TryParse(actionContext.ActionName, out MenuIdentifier menuId) || !_actions.TryGetValue(menuId, out var action))
            {
                Log.Warning("Unknown menu action {0}", actionContext.ActionName);
                return;
            }
            // The session requirement only sets Enabled in GetMenus; it is not checked again
            // before running.
            Log.Info("Menu action {0} handled by {1}", actionContext.ActionName, actionContext.ActionHandler);
            // The whole context is passed on, which the devices item forwards to the router.
            action.Execute(actionContext);
        }

        private MenusDto BuildMenus()
        {
            var menus = new MenusDto();
            // Ordered numbers the five headers 0 to 4, and Menu numbers each header's children by
            // position, separators included: About 0, separator 1, Quit 2.
            menus.Menu.AddRange(Ordered(
                Menu(MenuIdentifier.MNU_APP, "AMAZON_WORKSPACES_MENU",
                    Item(MenuIdentifier.MNU_ABOUT, "ABOUT_WORKSPACE_DIALOG_TITLE", _ => Router.ShowAboutWorkspaceDialog()),
                    Separator(),
                    Item(MenuIdentifier.MNU_FILE_EXIT, "MENU_QUIT", _ => Router.QuitWorkspace())),
                Menu(MenuIdentifier.MNU_SETTINGS, "MENU_SETTINGS",
                    Item(MenuIdentifier.MNU_MANAGE_LOGIN, "REGISTRATION_MANAGEMENT_DIALOG_TITLE", _ => Router.ShowRegistrationManagementDialog()),
                    Item(MenuIdentifier.MNU_CHANGE_REGISTRATION, "CHANGE_REGISTRATION_CODE", _ => Router.NavigateToRegisterUseCase()),
                    Item(MenuIdentifier.MNU_CHANGE_LANGUAGE, "CHANGE_LANGUAGE_DIALOG_TITLE", _ => Router.NavigateToChangeLanguageUseCase()),
                    Item(MenuIdentifier.MNU_PROXY, "PROXY_DIALOG_TITLE", _ => Router.NavigateToProxySettingsUseCase()),
                    Item(MenuIdentifier.MNU_STREAMING_SETTINGS, "STREAMING_SETTINGS_DIALOG_TITLE", _ => Router.NavigateToStreamingSettingsUseCase()),
                    Item(MenuIdentifier.MNU_KEY_SETTINGS, "KEY_SETTINGS_DIALOG_TITLE", _ => Router.NavigateToKeySettingsUseCase()),
                    Item(MenuIdentifier.MNU_AUTO_LOG_UPLOAD, "AUTO_LOG_UPLOAD_DIALOG_TITLE", _ => Router.NavigateToAutoLogUploadUseCase())),
                Menu(MenuIdentifier.MNU_CONNECTIONS, "MENU_CONNECTIONS",
                    Item(MenuIdentifier.MNU_DEVICES, "DEVICES_DIALOG", context => Router.NavigateToDeviceRedirectionUseCase(context), true),
                    Item(MenuIdentifier.SwitchFullScreen, "ENTER_FULL_SCREEN", _ => _fullScreenAction.Value.ToggleFullScreenMode(), true, WindowManagerHandler),
                    Item(MenuIdentifier.MNU_SEND_CTRL_ALT_DEL, "MENU_SEND_CTRL_ALT_DEL", _ => _ctrlAltDeleteAction.Value.SendCtrlAltDelete(), true, WindowManagerHandler),
                    Item(MenuIdentifier.MNU_DISCONNECT, "MENU_DISCONNECT", _ => _disconnectAction.Value.DisconnectWorkspace(), true, WindowManagerHandler),
                    Separator(),
                    Item(MenuIdentifier.MNU_HEALTH_CHECK, "NETWORK_DIALOG", _ => Router.NavigateToHealthCheckUseCase())),
                Menu(MenuIdentifier.MNU_MY_WORKSPACE, "MENU_MY_WORKSPACE",
                    Item(MenuIdentifier.MNU_WORKSPACE_INFO, "WORKSPACE_INFO", _ => Router.NavigateToWorkspaceInfoUseCase(), true),
                    Item(MenuIdentifier.MNU_REBOOT, "REBOOT_WORKSPACE", _ => Router.NavigateToRebootUseCase(), true),
                    Item(MenuIdentifier.MNU_REBUILD, "REBUILD_WORKSPACE", _ => Router.NavigateToRebuildUseCase(), true),
                    Item(MenuIdentifier.MNU_CHANGE_COMPUTE_TYPE, "CHANGE_COMPUTE_TYPE_DIALOG_TITLE", _ => Router.ShowChangeComputeTypeDialog(), true),
                    Item(MenuIdentifier.MNU_INCREASE_VOLUME_SIZE, "INCREASE_VOLUME_SIZE_DIALOG_TITLE", _ => Router.NavigateToIncreaseVolumeSizeUseCase(), true),
                    Item(MenuIdentifier.MNU_SWITCH_RUNNING_MODE, "SWITCH_RUNNING_MODE_DIALOG_TITLE", _ => Router.NavigateToSwitchRunningModeUseCase(), true),
                    Item(MenuIdentifier.MNU_END_SESSION, "END_SESSION", _ => Router.NavigateToEndPoolsSessionUseCase(false), true)),
                Menu(MenuIdentifier.MNU_SUPPORT, "MENU_SUPPORT",
                    Item(MenuIdentifier.MNU_SEND_FEEDBACK, "MENU_SEND_FEEDBACK", _ => Router.SendFeedback()),
                    Item(MenuIdentifier.MNU_USER_GUIDE, "MENU_USER_GUIDE", _ => Router.OpenUserGuidePage()))));
            return menus;
        }

        /// <summary>
        /// Registers the action under menuId as a side effect, replacing any earlier entry for the
        /// same id, and sets ActionName to the enum name that ExecuteAction parses back.
        /// </summary>
        private MenuDto Item(MenuIdentifier menuId, string textId, Action<ActionContext> execute, bool requiresSession = false,
            string handler = RouterHandler)
        {
            _actions[menuId] = (execute, requiresSession);
            return new MenuDto { MenuId = menuId, TextId = textId, ActionName = menuId.ToString(), ActionHandler = handler };
        }

        private static MenuDto Separator() => new MenuDto { IsSeparator = true };

        /// <summary>
        /// Headers are not registered, so a click on one is logged as unknown.
        /// </summary>
        private static MenuDto Menu(MenuIdentifier menuId, string textId, params MenuDto[] items)
        {
            return new MenuDto { MenuId = menuId, TextId = textId, MenuItems = Ordered(items) };
        }

        private static List<MenuDto> Ordered(params MenuDto[] items)
        {
            for (var i = 0; i < items.Length; i++)
            {
                items[i].Order = i;
            }
            return items.ToList();
        }

        /// <summary>
        /// Recursive pre-order flattening: [App[About, Sep, Quit], Settings[...]] yields App,
        /// About, Sep, Quit, Settings and so on, evaluated afresh on every enumeration.
        /// </summary>
        private static IEnumerable<MenuDto> AllItems(IEnumerable<MenuDto> items) =>
            items.SelectMany(item => AllItems(item.MenuItems).Prepend(item));

        /// <summary>
        /// Uses the current LocalizedStrings.Culture, so a language change shows up on the next
        /// fetch; a key missing from the resources gives null.
        /// </summary>
        private static string Localize(string textId) =>
            textId == null ? null : LocalizedStrings.ResourceManager.GetString(textId, LocalizedStrings.Culture);
    }
}
