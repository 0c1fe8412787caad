// Stand-in for Apple's Foundation binding (.NET for macOS): URLs, cookies, authentication challenges and an HTTP handler over SocketsHttpHandler.
using System.Net;
using Security;

namespace Foundation
{
    public class NSUrl : NSObject
    {
        readonly string _url;

        public NSUrl(string urlString)
        {
            if (!Uri.IsWellFormedUriString(urlString, UriKind.RelativeOrAbsolute))
            {
                throw new Exception($"Could not initialize an instance of the type 'Foundation.NSUrl': the native 'initWithString:' method returned nil.");
            }
            _url = urlString;
        }

        public static NSUrl FromString(string s) => Uri.IsWellFormedUriString(s, UriKind.RelativeOrAbsolute) ? new NSUrl(s) : null;

        public static implicit operator NSUrl(Uri uri) => uri == null ? null : new NSUrl(uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.OriginalString);

        // As NSURL: a URL that is not hierarchical (about:blank, mailto:…) has no path.
        public string Path => !Uri.TryCreate(_url, UriKind.Absolute, out var uri) ? _url : _url.Contains("//") ? Uri.UnescapeDataString(uri.AbsolutePath) : null;

        public string Host => Uri.TryCreate(_url, UriKind.Absolute, out var uri) ? uri.Host : null;

        public override string ToString() => _url;
    }

    public class NSUrlRequest : NSObject
    {
        public NSUrlRequest(NSUrl url)
        {
            Url = url;
        }

        public NSUrl Url { get; }
    }

    public class NSHttpCookie : NSObject
    {
        public NSHttpCookie(string name, string value, string path, string domain)
        {
            Name = name;
            Value = value;
            Path = path;
            Domain = domain;
        }

        public string Name { get; }

        public string Value { get; }

        public string Path { get; }

        public string Domain { get; }
    }

    public class NSHttpCookieStorage : NSObject
    {
        readonly List<NSHttpCookie> _cookies = new();

        public static NSHttpCookieStorage SharedStorage { get; } = new NSHttpCookieStorage();

        public NSHttpCookie[] Cookies
        {
            get
            {
                lock (_cookies)
                {
                    return _cookies.ToArray();
                }
            }
        }

        /// <summary>
        /// Only the host is matched here, as an exact name or a subdomain of the cookie's domain:
        /// path is ignored, so a cookie set for /a is also returned for a URL under /b, while
        /// Foundation's cookiesForURL also filters by path.
        /// </summary>
        public NSHttpCookie[] CookiesForUrl(NSUrl url) =>
            Cookies.Where(c => url.Host is { } host && (host == c.Domain.TrimStart('.') || host.EndsWith("." + c.Domain.TrimStart('.')))).ToArray();

        public void SetCookie(NSHttpCookie cookie)
        {
            lock (_cookies)
            {
                _cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
                _cookies.Add(cookie);
            }
        }

        public void DeleteCookie(NSHttpCookie cookie)
        {
            lock (_cookies)
            {
                _cookies.Remove(cookie);
            }
        }
    }

    public enum NSUrlCredentialPersistence : ulong
    {
        None = 0,
    }

    public enum NSUrlSessionAuthChallengeDisposition : long
    {
        UseCredential = 0,
        PerformDefaultHandling = 1,
    }

    public class NSUrlCredential : NSObject
    {
        public NSUrlCredential(SecIdentity identity, SecCertificate[] certificates, NSUrlCredentialPersistence persistence)
        {
            Identity = identity;
            Certificates = certificates;
            Persistence = persistence;
        }

        public SecIdentity Identity { get; }

        public SecCertificate[] Certificates { get; }

        public NSUrlCredentialPersistence Persistence { get; }
    }

    public class NSUrlProtectionSpace : NSObject
    {
        public NSUrlProtectionSpace(string host, int port, string protocol, string realm, string authenticationMethod)
        {
            Host = host;
            Port = port;
            Protocol = protocol;
            Realm = realm;
            AuthenticationMethod = authenticationMethod;
        }

        public string Host { get; }

        public nint Port { get; }

        public string Protocol { get; }

        public string Realm { get; }

        public string AuthenticationMethod { get; }
    }

    public class NSUrlAuthenticationChallenge : NSObject
    {
        internal NSUrlAuthenticationChallenge(NSUrlProtectionSpace protectionSpace)
        {
            ProtectionSpace = protectionSpace;
        }

        public NSUrlProtectionSpace ProtectionSpace { get; }
    }

    public class NSUrlSessionConfiguration : NSObject
    {
        public static NSUrlSessionConfiguration DefaultSessionConfiguration => new NSUrlSessionConfiguration();

        public NSDictionary ConnectionProxyDictionary { get; set; }
    }

    // Without a proxy dictionary it uses the system proxy; an empty one means no proxy; HTTPEnable/HTTPProxy/HTTPPort name one.
    public class NSUrlSessionHandler : HttpMessageHandler
    {
        readonly HttpMessageInvoker _invoker;

        public NSUrlSessionHandler() : this(NSUrlSessionConfiguration.DefaultSessionConfiguration) { }

        public NSUrlSessionHandler(NSUrlSessionConfiguration configuration)
        {
            var handler = new SocketsHttpHandler();
            if (configuration.ConnectionProxyDictionary is { } proxy)
            {
                var enabled = proxy.ValueForKey(new NSString("HTTPEnable"))?.ToString() == "1";
                var host = proxy.ValueForKey(new NSString("HTTPProxy"))?.ToString();
                var port = proxy.ValueForKey(new NSString("HTTPPort"))?.ToString();
                if (enabled && host != null)
                {
                    handler.Proxy = new WebProxy(host, int.Parse(port ?? "80"));
                }
                else
                {
                    handler.UseProxy = false;
                }
            }
            _invoker = new HttpMessageInvoker(handler);
        }

        /// <summary>
        /// DisableCaching is only stored and never read in this stub; in the real handler, setting
        /// it makes requests bypass the URL cache.
        /// </summary>
        public bool DisableCaching { get; set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            _invoker.SendAsync(request, cancellationToken);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _invoker.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
