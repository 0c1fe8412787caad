/*
 * Rebuilds the application's main menu bar from menu DTOs pushed by the menu presenter, and
 * forwards clicks on enabled items back to it as action contexts. RenderMenu moves the work to the
 * main thread, RenderMenus clears and repopulates the bar, MakeSubMenus builds nested submenus
 * recursively, and MakeChild turns each DTO into a single item.
 */
using AppKit;
using WorkSpacesClient.Common.UseCases.MenuUseCase;

namespace WorkSpacesClient.macOS.Menu;

public class WorkSpacesMenu : IMenuPresenterOutput
{
    private readonly IMenuPresenterInput _menuPresenterInput;

    /// <summary>
    /// Title of the top-level item that is kept while the bar is rebuilt and removed only after the
    /// new menus are added.
    /// </summary>
    private const string DEFAULT_ITEM = "WorkSpacesClient.macOS";

    public WorkSpacesMenu(IMenuPresenterInput menuPresenterInput)
    {
        _menuPresenterInput = menuPresenterInput;
    }

    private void RenderMenus(MenusDto menus)
    {
        var menu = NSApplication.SharedApplication.Menu;
        // Removes every top-level item except the default one before the new menus are added.
        foreach (var menuItem in menu.Items)
        {
            if (!menuItem.Title.Equals(DEFAULT_ITEM))
            {
                menu.RemoveItem(menuItem);
            }
        }

        var topMenuItems = menus.Menu;
        // Top-level menus here, and each child list in MakeSubMenus, are sorted in place by Order,
        // so the DTO lists themselves are reordered.
        topMenuItems.Sort((x, y) => x.Order.CompareTo(y.Order));

        foreach (var subMenu in topMenuItems)
        {
            MakeSubMenus(menu, subMenu);
        }

        foreach (var menuItem in menu.Items)
        {
            if (menuItem.Title.Equals(DEFAULT_ITEM))
            {
                menu.RemoveItem(menuItem);
            }
        }
    }

    private void MakeSubMenus(NSMenu menuParent, MenuDto? menuItem)
    {
        var childItems = menuItem!.MenuItems;
        // A DTO with no children adds nothing, and it leaves the parent's title unchanged.
        if (childItems.Count == 0)
        {
            return;
        }
        var title = menuItem.Text ?? menuItem.TextId;
        menuParent.Title = title!;
        childItems.Sort((x, y) => x.Order.CompareTo(y.Order));
        var isFirstSubMenu = true;

        var menuChild = new NSMenu();
        menuChild.Title = title!;
        foreach (var menuItemObj in childItems)
        {
            if (menuItemObj.Visible == EnhancedBool.True)
            {
                NSMenuItem submenuItem;

                // The submenu entry is added only when the first visible child is reached, so a
                // menu whose children are all hidden adds no entry.
                if (isFirstSubMenu)
                {
                    var submenu = new NSMenuItem(title!)
                    {
                        Title = title!,
                        Submenu = menuChild
                    };

                    // An existing entry with the same title is replaced. During recursion this
                    // swaps out the plain item MakeChild just added: a child "View" with children
                    // first becomes a plain item, then a "View" submenu item.
                    var existItem = menuParent.ItemWithTitle(submenu.Title);
                    if (existItem != null)
                    {
                        menuParent.RemoveItem(existItem);
                    }
                    menuParent.AddItem(submenu);
                    isFirstSubMenu = false;
                }

                submenuItem = MakeChild(menuItemObj);
                menuChild.AddItem(submenuItem);
                MakeSubMenus(menuChild, menuItemObj);
            }
        }
    }

    private NSMenuItem MakeChild(MenuDto? menuItemObj)
    {
        if (menuItemObj!.IsSeparator)
        {
            return NSMenuItem.SeparatorItem;
        }

        var title = menuItemObj.Text ?? menuItemObj.TextId;
        var menuItem = new NSMenuItem(title!) { Title = title! };
        menuItem.Title = title!;

        // Disabled items get no click handler; enabled ones build a fresh ActionContext from the
        // DTO on each click.
        if (menuItemObj.Enabled == EnhancedBool.True)
        {
            menuItem.Activated += (sender, e) =>
            {
                var actionContext = new ActionContext
                {
                    ActionName = menuItemObj.ActionName,
                    ActionHandler = menuItemObj.ActionHandler
                };
                _menuPresenterInput.OnMenuItemClick(actionContext);
            };
        }

        if (menuItemObj.MenuId == MenuIdentifier.MNU_FILE_EXIT)
        {
            // AppKit pairs this key equivalent with Command by default.
            menuItem.KeyEquivalent = "q";
        }

        return menuItem;
    }

    public void RenderMenu(MenusDto menu)
    {
        // AppKit menus must be changed on the main thread, so the rebuild is marshalled there.
        NSApplication.SharedApplication.InvokeOnMainThread(() =>
        {
            RenderMenus(menu);
        });
    }
}
