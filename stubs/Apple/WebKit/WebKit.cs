// Stand-in for Apple's WebKit binding (.NET for macOS): only the members this project calls; pages are fetched over HTTP,
// redirects followed, literal postMessage calls passed on; nothing is rendered and no other script runs.
using System.Net;
using System.Text.RegularExpressions;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WebKit
{
    public interface IWKNavigationDelegate
    {
    }

    public interface IWKScriptMessageHandler
    {
        void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message);
    }

    public class WKNavigation : NSObject
    {
    }

    public class WKNavigationDelegate : NSObject, IWKNavigationDelegate
    {
        [Export("webView:didStartProvisionalNavigation:")]
        public virtual void DidStartProvisionalNavigation(WKWebView webView, WKNavigation navigation)
        {
        }
    }

    public class WKScriptMessage : NSObject
    {
        public NSObject Body { get; internal set; }
    }

    public class WKUserContentController : NSObject
    {
        internal readonly Dictionary<string, IWKScriptMessageHandler> _handlers = new Dictionary<string, IWKScriptMessageHandler>();

        public void AddScriptMessageHandler(IWKScriptMessageHandler scriptMessageHandler, string name) => _handlers[name] = scriptMessageHandler;

        public void RemoveScriptMessageHandler(string name) => _handlers.Remove(name);
    }

    // The cookies the web views keep; each answer comes on the main thread.
    public class WKHttpCookieStore : NSObject
    {
        public void GetAllCookies(Action<NSHttpCookie[]> completionHandler)
        {
            // Keeps only name, value, path and domain, while WebKit hands back each cookie with
            // its expiry, secure and HTTP-only properties too.
            var cookies = WKWebView._cookies.GetAllCookies().Where(c => !c.Expired).Select(c => new NSHttpCookie(c.Name, c.Value, c.Path, c.Domain)).ToArray();
            MainLoop.Post(() => completionHandler(cookies));
        }

        public void DeleteCookie(NSHttpCookie cookie, Action completionHandler)
        {
            foreach (var stored in WKWebView._cookies.GetAllCookies().Where(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path))
            {
                stored.Expired = true;
            }
            if (completionHandler != null)
            {
                MainLoop.Post(completionHandler);
            }
        }
    }

    public class WKWebsiteDataStore : NSObject
    {
        internal static readonly WKWebsiteDataStore Default = new WKWebsiteDataStore();

        public WKHttpCookieStore HttpCookieStore { get; } = new WKHttpCookieStore();
    }

    public class WKWebViewConfiguration : NSObject
    {
        public WKUserContentController UserContentController { get; } = new WKUserContentController();
        public WKWebsiteDataStore WebsiteDataStore { get; } = WKWebsiteDataStore.Default;
    }

    public class WKWebView : NSView
    {
        /// <summary>
        /// One cookie jar serves every web view in the process, while WebKit keeps cookies per
        /// WKWebsiteDataStore.
        /// </summary>
        internal static readonly CookieContainer _cookies = new CookieContainer();
        static readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false, CookieContainer = _cookies });
        WKNavigation _navigation;
        string _html = "";

        public WKWebView(NativeHandle handle) : base(handle)
        {
        }

        public WKWebView(NSCoder coder) : base(coder)
        {
        }

        public WKWebViewConfiguration Configuration { get; } = new WKWebViewConfiguration();
        public IWKNavigationDelegate NavigationDelegate { get; set; }
        public NSUrl Url { get; private set; }

        // The address, the page's text and the names of the form's fields that a user fills in.
        internal override string ConsoleValue
        {
            get
            {
                var text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(_html, "<(script|style)\\b.*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline), "\\s+", " ")).Trim();
                var fields = Fields.Where(f => f.Type != "hidden").Select(f => f.Name).ToList();
                return Url + (text == "" ? "" : "\n" + text) + (fields.Count == 0 ? "" : "\nfields: " + string.Join(", ", fields));
            }
        }

        // The fields of the page's first form, with their values.
        internal IEnumerable<(string Name, string Type, string Value)> Fields => Regex.Matches(FormTag.Groups[2].Value, "<input\\b([^>]*)>")
            .Select(i => (Attribute(i.Groups[1].Value, "name"), Attribute(i.Groups[1].Value, "type"), Attribute(i.Groups[1].Value, "value") ?? "")).Where(f => f.Item1 != null);

        Match FormTag => Regex.Match(_html, "<form\\b([^>]*)>(.*?)</form>", RegexOptions.Singleline);

        /// <summary>
        /// Only the request's URL is used, always with GET, while WebKit sends the request's own
        /// HTTP method, headers and body.
        /// </summary>
        public WKNavigation LoadRequest(NSUrlRequest request) => Load(new HttpRequestMessage(HttpMethod.Get, request.Url.ToString()));

        public WKNavigation LoadHtmlString(string htmlString, NSUrl baseUrl) => Load(null, baseUrl ?? new NSUrl("about:blank"), htmlString);

        public void StopLoading() => _navigation = null;

        /// <summary>
        /// Resolves to null without running the script, while WebKit runs it in the page and
        /// resolves to its result.
        /// </summary>
        public Task<NSObject> EvaluateJavaScriptAsync(string javascript) => Task.FromResult<NSObject>(null);

        // Sends the form, the given values in place of its fields' own, to its action with its method.
        internal void Submit(Dictionary<string, string> values)
        {
            var content = new FormUrlEncodedContent(Fields.Select(f => KeyValuePair.Create(f.Name, values.GetValueOrDefault(f.Name, f.Value))));
            var address = new Uri(new Uri(Url.ToString()), Attribute(FormTag.Groups[1].Value, "action") ?? "");
            Load(string.Equals(Attribute(FormTag.Groups[1].Value, "method"), "post", StringComparison.OrdinalIgnoreCase)
                ? new HttpRequestMessage(HttpMethod.Post, address) { Content = content }
                : new HttpRequestMessage(HttpMethod.Get, new UriBuilder(address) { Query = content.ReadAsStringAsync().Result }.Uri));
        }

        static string Attribute(string attributes, string name)
        {
            var match = Regex.Match(attributes, $"\\b{name}\\s*=\\s*\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        WKNavigation Load(HttpRequestMessage request, NSUrl url = null, string html = null)
        {
            var navigation = _navigation = new WKNavigation();
            MainLoop.Post(() => _ = Navigate(navigation, request, url, html));
            return navigation;
        }

        // Tells the delegate of each address before it is fetched (the delegate may stop there) and follows redirects;
        // a loaded page's literal postMessage calls go to the handlers of their names, then the navigation finishes.
        async Task Navigate(WKNavigation navigation, HttpRequestMessage request, NSUrl url, string html)
        {
            while (true)
            {
                Url = request == null ? url : new NSUrl(request.RequestUri.AbsoluteUri);
                // Sent again on each redirect, where WebKit instead sends
                // webView:didReceiveServerRedirectForProvisionalNavigation: to the delegate.
                Selectors.Send(NavigationDelegate, "webView:didStartProvisionalNavigation:", this, navigation);
                if (request == null || navigation != _navigation)
                {
                    break;
                }
                try
                {
                    using var response = await _http.SendAsync(request);
                    html = await response.Content.ReadAsStringAsync();
                    if ((int)response.StatusCode / 100 == 3 && response.Headers.Location != null)
                    {
                        // Each redirect is followed as a GET without the first request's body,
                        // even for 307 and 308, which WebKit repeats with the original method and
                        // body.
                        request = new HttpRequestMessage(HttpMethod.Get, new Uri(request.RequestUri, response.Headers.Location));
                        continue;
                    }
                    // An error status with an empty body fails the navigation here, while WebKit
                    // finishes loading whatever the HTTP status and shows the body.
                    if (!response.IsSuccessStatusCode && html.Length == 0)
                    {
                        throw new HttpRequestException($"The server answered {(int)response.StatusCode} {response.ReasonPhrase}.", null, response.StatusCode);
                    }
                    break;
                }
                catch (Exception e)
                {
                    if (navigation == _navigation)
                    {
                        Selectors.Send(NavigationDelegate, "webView:didFailProvisionalNavigation:withError:", this, navigation,
                            new NSError(new NSString("NSURLErrorDomain"), (int?)(e as HttpRequestException)?.StatusCode ?? -1004,
                                new NSDictionary(NSError.LocalizedDescriptionKey, e.Message)));
                    }
                    return;
                }
            }
            if (navigation != _navigation)
            {
                return;
            }
            _html = html ?? "";
            foreach (Match call in Regex.Matches(string.Concat(Regex.Matches(_html, "<script\\b[^>]*>(.*?)</script>", RegexOptions.Singleline).Select(m => m.Groups[1].Value)),
                "window\\.webkit\\.messageHandlers\\.(\\w+)\\.postMessage\\(\\s*(['\"])((?:\\\\.|(?!\\2).)*)\\2\\s*\\)"))
            {
                if (Configuration.UserContentController._handlers.TryGetValue(call.Groups[1].Value, out var handler))
                {
                    handler.DidReceiveScriptMessage(Configuration.UserContentController, new WKScriptMessage { Body = new NSString(Regex.Unescape(call.Groups[3].Value)) });
                }
            }
            Selectors.Send(NavigationDelegate, "webView:didFinishNavigation:", this, navigation);
        }
    }
}
