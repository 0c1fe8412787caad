// Stand-in for the screen, keyboard and mouse of a Mac (AppKit, .NET for macOS): prints the windows and the main menu as they change, takes commands from standard input on the main thread.
using Foundation;

namespace AppKit
{
    public static partial class StandInConsole
    {
        static readonly Dictionary<string, Action<string[]>> _commands = new Dictionary<string, Action<string[]>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<object, string> _printed = new Dictionary<object, string>();
        static readonly object _menuKey = new object();

        // A native stand-in's commands: lines starting with firstWord go to the handler, with all their words.
        public static void Register(string firstWord, Action<string[]> handler)
        {
            lock (_commands)
            {
                _commands[firstWord] = handler;
            }
        }

        internal static bool Dispatch(string line)
        {
            var words = Words(line);
            Action<string[]> handler = null;
            lock (_commands)
            {
                if (words.Length == 0 || !_commands.TryGetValue(words[0], out handler))
                {
                    return false;
                }
            }
            handler(words);
            return true;
        }

        // Reads standard input until it ends; each line runs on the main thread.
        internal static void StartReading()
        {
            new Thread(() =>
            {
                while (Console.In.ReadLine() is { } line)
                {
                    MainLoop.Post(() => Execute(line));
                }
            }) { IsBackground = true, Name = "Console input" }.Start();
        }

        internal static void Execute(string line)
        {
            var words = Words(line);
            if (words.Length == 0)
            {
                return;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line.Trim());
            }
            var rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "show":
                        _printed.Clear();
                        Refresh();
                        break;
                    case "set" when words.Length >= 2:
                        Set(words[1], rest.Substring(words[1].Length).Trim());
                        break;
                    case "click" when rest.Length > 0:
                        Click(rest);
                        break;
                    case "select" when words.Length == 3 && int.TryParse(words[2], out var index):
                        Select(words[1], index);
                        break;
                    case "menu" when rest.Length > 0:
                        Menu(rest);
                        break;
                    case "open" when rest.Length > 0:
                        // On a Mac the system sends this Internet-class GetURL Apple event when a
                        // URL the app handles is opened; here the command sends it itself, and a
                        // false result is reported as no handler.
                        if (!NSAppleEventManager.SharedAppleEventManager.DispatchEvent(AEEventClass.Internet, AEEventID.GetUrl, rest))
                        {
                            Console.WriteLine("open: no handler for URLs");
                        }
                        break;
                    case "close" when rest.Length > 0:
                        Close(rest);
                        break;
                    case "key" when words.Length >= 2:
                        Key(words);
                        break;
                    case "mouse" when words.Length >= 2:
                        Mouse(words);
                        break;
                    case "web" when words.Length >= 2:
                        Web(words);
                        break;
                    case "quit":
                        NSApplication.SharedApplication.Terminate(null);
                        break;
                    default:
                        if (!Dispatch(line))
                        {
                            string extra;
                            lock (_commands)
                            {
                                extra = string.Concat(_commands.Keys.Select(k => $", {k} ..."));
                            }
                            Console.WriteLine($"commands: show, set OUTLET TEXT, click OUTLET, select OUTLET INDEX, menu TITLE, open URL, close TITLE, key CODE [shift] [ctrl] [alt] [cmd], mouse move|down|up X Y [left|right|middle] [MODIFIERS], mouse scroll DY, web FIELD=VALUE ..., quit{extra}");
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"{words[0]}: {e.GetType().Name}: {e.Message}");
            }
            Refresh();
        }

        // Prints the main menu and each visible window whose content differs from what was last printed.
        internal static void Refresh()
        {
            Print(_menuKey, MenuText());
            foreach (var window in NSApplication.SharedApplication.Windows.ToList())
            {
                Print(window, WindowText(window));
            }
        }

        // The window's close button, the keyboard, the mouse and the web page's form: each in its own file.
        static partial void Close(string title);

        static partial void Key(string[] words);

        static partial void Mouse(string[] words);

        static partial void Web(string[] words);

        internal static void WindowClosed(NSWindow window)
        {
            if (_printed.Remove(window))
            {
                Console.WriteLine($"--- closed: {window.ConsoleTitle} ---");
            }
        }

        static void Set(string name, string text)
        {
            switch (Find(name))
            {
                case NSTextField { Editable: false }:
                    Console.WriteLine($"set: {name} is not editable");
                    break;
                case NSControl { Enabled: false }:
                    Console.WriteLine($"set: {name} is disabled");
                    break;
                case NSTextField field:
                    // The whole text is set at once and one change is raised, where typing on a
                    // Mac sends a change for each keystroke.
                    field.StringValue = text;
                    field.RaiseChanged();
                    break;
                case NSButton button:
                    button.StringValue = text;
                    button.SendAction();
                    break;
                case NSText textView:
                    textView.Value = text;
                    break;
                default:
                    Console.WriteLine($"set: no text field or check box named {name}");
                    break;
            }
        }

        static void Click(string name)
        {
            switch (Find(name))
            {
                case NSControl { Enabled: false }:
                    Console.WriteLine($"click: {name} is disabled");
                    break;
                case NSButton button:
                    button.PerformClick(button);
                    break;
                case NSControl control:
                    control.SendAction();
                    break;
                default:
                    // With no control of that name, an action listed for a window is called
                    // directly by its selector with a null sender. A real click never does this,
                    // so such methods must cope with a null sender.
                    var action = NSApplication.SharedApplication.Windows.AsEnumerable().Reverse().SelectMany(w => w.ConsoleActions)
                        .FirstOrDefault(a => string.Equals(a.Selector.TrimEnd(':'), name, StringComparison.OrdinalIgnoreCase));
                    if (action.Owner == null)
                    {
                        Console.WriteLine($"click: no control or action named {name}");
                    }
                    else
                    {
                        Selectors.Send(action.Owner, action.Selector, (NSObject)null);
                    }
                    break;
            }
        }

        static void Select(string name, int index)
        {
            switch (Find(name))
            {
                case NSControl { Enabled: false }:
                    Console.WriteLine($"select: {name} is disabled");
                    break;
                case NSComboBox comboBox when index >= 0 && index < comboBox.Count:
                    comboBox.SelectItem(index);
                    break;
                case NSTableView table when index >= 0 && index < table.Rows.Length:
                    table.UserSelectRow(index);
                    break;
                case NSPopUpButton popUp when index >= 0 && index < popUp.Menu.Items.Length:
                    popUp.SelectItem(index);
                    break;
                default:
                    Console.WriteLine($"select: no list named {name} with an item {index}");
                    break;
            }
        }

        static void Menu(string title)
        {
            var item = Leaves(NSApplication.SharedApplication.Menu)
                .FirstOrDefault(i => i.Enabled && string.Equals(i.Title, title, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                Console.WriteLine($"menu: no enabled menu item titled {title}");
            }
            else
            {
                item.Activate();
            }
        }

        // The visible item of that name in the visible windows (a table's rows included), the key window first.
        static NSObject Find(string name)
        {
            var items = NSApplication.SharedApplication.Windows.AsEnumerable().Reverse()
                .SelectMany(w => w.ConsoleItems)
                .SelectMany(i => i.Item is NSTableView table ? table.Rows.Where(c => c != null).SelectMany(Nib.OutletsOf).Prepend(i) : new[] { i })
                .Where(i => i.Item is not NSView { Hidden: true }).ToList();
            return (items.FirstOrDefault(i => i.Name == name).Item
                ?? items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)).Item);
        }

        static IEnumerable<NSMenuItem> Leaves(NSMenu menu) => menu.Items.Where(i => !i.Hidden)
            .SelectMany(i => i.Submenu != null ? Leaves(i.Submenu) : new[] { i });

        static void Print(object key, string text)
        {
            if (text != null && (!_printed.TryGetValue(key, out var last) || last != text))
            {
                _printed[key] = text;
                Console.Write(text);
            }
        }

        static string MenuText()
        {
            var items = NSApplication.SharedApplication.Menu.Items.Where(i => !i.Hidden && i.Submenu?.Items.Length > 0).ToList();
            return items.Count == 0 ? null
                : "--- menu ---\n" + string.Concat(items.Select(i => $"{i.Title}: {string.Join(" | ", MenuItems(i.Submenu))}\n"));
        }

        static IEnumerable<string> MenuItems(NSMenu menu) => menu.Items.Where(i => !i.Hidden).Select(i =>
            i.IsSeparator ? "-"
            : i.Submenu != null ? $"{i.Title} [{string.Join(" | ", MenuItems(i.Submenu))}]"
            : i.Enabled ? i.Title : i.Title + " (disabled)");

        static string WindowText(NSWindow window)
        {
            var text = new System.Text.StringBuilder($"--- window: {window.ConsoleTitle} ---\n");
            foreach (var (name, item) in window.ConsoleItems)
            {
                if (item is NSView { Hidden: true })
                {
                    continue;
                }
                var value = (item as NSView)?.ConsoleValue ?? "";
                var enabled = item is NSControl { Enabled: false } ? "disabled" : "enabled";
                text.Append($"{name} {item.GetType().Name} \"{value.Replace("\n", "\\n")}\" {enabled}\n");
                var (rows, selected) = item switch
                {
                    NSTableView table => (table.Rows.Select(RowText).ToArray(), (int)table.SelectedRow),
                    NSComboBox comboBox => (comboBox.Items, (int)comboBox.SelectedIndex),
                    NSPopUpButton popUp => (popUp.Menu.Items.Select(i => i.Title).ToArray(), Array.IndexOf(popUp.Menu.Items, popUp.SelectedItem)),
                    _ => (Array.Empty<string>(), -1),
                };
                for (var row = 0; row < rows.Length; row++)
                {
                    text.Append($"    {(row == selected ? "*" : " ")}[{row}] {rows[row]}\n");
                }
            }
            var actions = window.ConsoleActions.Select(a => a.Selector.TrimEnd(':')).ToList();
            if (actions.Count > 0)
            {
                text.Append($"actions: {string.Join(", ", actions)}\n");
            }
            return text.ToString();
        }

        // A table row: the values of its cell's outlets, or the cell's own value.
        static string RowText(NSView cell) => cell == null ? "" : string.Join(" | ", Nib.OutletsOf(cell)
            .Where(o => o.Item is not NSView { Hidden: true }).Select(o => (o.Item as NSView)?.ConsoleValue)
            .DefaultIfEmpty(cell.ConsoleValue));

        static string[] Words(string line) => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    }
}
