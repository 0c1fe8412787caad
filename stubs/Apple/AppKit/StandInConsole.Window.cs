// Stand-in for a Mac window's close button (AppKit's performClose:), played by the console's `close TITLE`.
namespace AppKit
{
    public static partial class StandInConsole
    {
        // The visible window of that title, the key window first: its delegate's windowShouldClose: may keep it open.
        static partial void Close(string title)
        {
            var window = NSApplication.SharedApplication.Windows.AsEnumerable().Reverse()
                .FirstOrDefault(w => string.Equals(w.ConsoleTitle, title, StringComparison.OrdinalIgnoreCase));
            if (window == null || !window.StyleMask.HasFlag(NSWindowStyle.Closable))
            {
                Console.WriteLine($"close: no window titled {title} with a close button");
            }
            else if (Selectors.Send(window.Delegate, "windowShouldClose:", window) as bool? != false)
            {
                window.Close();
            }
        }
    }
}
