// Stand-in for Apple's WebKit binding (.NET for macOS): only the members this project calls; pages are not fetched, navigation callbacks fire.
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
        public void AddScriptMessageHandler(IWKScriptMessageHandler scriptMessageHandler, string name)
        {
        }
    }

    public class WKWebViewConfiguration : NSObject
    {
        public WKUserContentController UserContentController { get; } = new WKUserContentController();
    }

    public class WKWebView : NSView
    {
        bool _stopped;

        public WKWebView(NativeHandle handle) : base(handle)
        {
        }

        public WKWebView(NSCoder coder) : base(coder)
        {
        }

        public WKWebViewConfiguration Configuration { get; } = new WKWebViewConfiguration();
        public IWKNavigationDelegate NavigationDelegate { get; set; }
        public NSUrl Url { get; private set; }

        internal override string ConsoleValue => Url?.ToString();

        public WKNavigation LoadRequest(NSUrlRequest request) => Load(request.Url);

        public WKNavigation LoadHtmlString(string htmlString, NSUrl baseUrl) => Load(baseUrl ?? new NSUrl("about:blank"));

        public void StopLoading() => _stopped = true;

        public Task<NSObject> EvaluateJavaScriptAsync(string javascript) => Task.FromResult<NSObject>(null);

        WKNavigation Load(NSUrl url)
        {
            var navigation = new WKNavigation();
            Url = url;
            _stopped = false;
            MainLoop.Post(() =>
            {
                Selectors.Send(NavigationDelegate, "webView:didStartProvisionalNavigation:", this, navigation);
                if (!_stopped)
                {
                    Selectors.Send(NavigationDelegate, "webView:didFinishNavigation:", this, navigation);
                }
            });
            return navigation;
        }
    }
}
