// Stand-in for Apple's AppKit binding (.NET for macOS): menus hold their items; the console activates them by title.
using Foundation;

namespace AppKit
{
    public class NSMenu : NSObject
    {
        readonly List<NSMenuItem> _items = new List<NSMenuItem>();

        public string Title { get; set; }
        public NSMenuItem[] Items => _items.ToArray();

        public void AddItem(NSMenuItem newItem) => _items.Add(newItem);

        public void RemoveItem(NSMenuItem item) => _items.Remove(item);

        public NSMenuItem ItemWithTitle(string title) => _items.FirstOrDefault(i => i.Title == title);
    }

    public class NSMenuItem : NSObject
    {
        public NSMenuItem()
        {
        }

        public NSMenuItem(string title)
        {
            Title = title;
        }

        public static NSMenuItem SeparatorItem => new NSMenuItem { IsSeparator = true };

        public event EventHandler Activated;

        public string Title { get; set; } = "";
        public NSAttributedString AttributedTitle { get; set; }
        public bool Hidden { get; set; }
        public string KeyEquivalent { get; set; }
        public NSMenu Submenu { get; set; }
        internal bool IsSeparator { get; private set; }
        /// <summary>
        /// In this stub, an item counts as enabled only when it has Activated handlers. AppKit
        /// enables items by checking whether some target responds to the item's action.
        /// </summary>
        internal bool Enabled => Activated != null;

        internal void Activate() => Activated?.Invoke(this, EventArgs.Empty);
    }
}
