// Stand-in for typing into a web page and sending it on a Mac: `web FIELD=VALUE …` fills the shown page's form and submits it.
using WebKit;

namespace AppKit
{
    public static partial class StandInConsole
    {
        static partial void Web(string[] words)
        {
            var webView = NSApplication.SharedApplication.Windows.AsEnumerable().Reverse().SelectMany(w => w.ConsoleItems)
                .Select(i => i.Item).OfType<WKWebView>().FirstOrDefault(v => !v.Hidden && v.Fields.Any());
            var values = words.Skip(1).Select(w => w.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            var unknown = webView == null ? null : string.Join(", ", values.Keys.Except(webView.Fields.Select(f => f.Name)));
            if (webView == null)
            {
                Console.WriteLine("web: no page with a form is shown");
            }
            else if (unknown != "")
            {
                Console.WriteLine($"web: the page's form has no field {unknown}");
            }
            else
            {
                webView.Submit(values);
            }
        }
    }
}
