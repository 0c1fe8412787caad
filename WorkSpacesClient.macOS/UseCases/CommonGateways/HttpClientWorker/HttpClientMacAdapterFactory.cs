/*
 * Builds the platform HTTP client adapter from the user's proxy settings. Every proxy type ends in
 * an NSUrlSessionHandler. NoProxy and CustomProxy set the proxy dictionary of the default session
 * configuration. SystemProxy and any unknown type use a handler with default settings and only log
 * what the system proxy settings report. Caching is then turned off, and the handler is wrapped in
 * an HttpClient inside an HttpClientAdapter.
 */
using System;
using System.Net.Http;

using Foundation;
using CoreFoundation;

using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.macOS.UseCases.CommonGateways.HttpClientWorker
{
    public class HttpClientMacAdapterFactory : IHttpClientAdapterFactory
    {
        public IHttpClientAdapter Create(ProxySettings currentProxySettings)
        {
            if (currentProxySettings == null)
            {
                // Null settings are rejected up front because every branch reads ProxyType.
                throw new ArgumentNullException(nameof(currentProxySettings));
            }

            var sessionConfiguration = NSUrlSessionConfiguration.DefaultSessionConfiguration;
            NSUrlSessionHandler sessionHandler;
            switch (currentProxySettings.ProxyType)
            {
                case ProxyType.NoProxy:
                    {
                        Log.Info($"HttpClient is created using {nameof(ProxyType.NoProxy)} from settings: {currentProxySettings}");
                        // An empty proxy dictionary replaces whatever proxy entries the default
                        // configuration carries.
                        sessionConfiguration.ConnectionProxyDictionary = new NSDictionary();
                        sessionHandler = new NSUrlSessionHandler(sessionConfiguration);
                        break;
                    }
                case ProxyType.CustomProxy:
                    {
                        Log.Info($"HttpClient is created using {nameof(ProxyType.CustomProxy)} from settings: {currentProxySettings}");
                        
                        var proxyAddress = currentProxySettings.ProxyAddress?.Trim();
                        // int.Parse throws if the port is missing or is not a whole number. For
                        // example, a null port raises ArgumentNullException and "80a" raises
                        // FormatException, so invalid custom settings fail here instead of
                        // yielding a client.
                        var proxyPort = int.Parse(currentProxySettings.ProxyPort?.Trim());
                        sessionConfiguration.ConnectionProxyDictionary = CreateProxyDictionary(proxyAddress, proxyPort);

                        sessionHandler = new NSUrlSessionHandler(sessionConfiguration);
                        break;
                    }
                case ProxyType.SystemProxy:
                default:
                    {
                        Log.Info($"HttpClient is created using {nameof(ProxyType.SystemProxy)} from settings: {currentProxySettings}");
                        
                        // The system settings read below are only written to the log; this code
                        // does not apply them to the handler.
                        sessionHandler = new NSUrlSessionHandler();

                        var sysSettings = CFNetwork.GetSystemProxySettings();
                        if(sysSettings != null)
                        {
                            if (sysSettings.HTTPEnable)
                            {
                                Log.Info($"HttpClient configured using {nameof(ProxyType.SystemProxy)} at address:{sysSettings.HTTPProxy}:{sysSettings.HTTPPort}");
                            }

                            if (sysSettings.ProxyAutoConfigEnable)
                            {
                                Log.Info($"HttpClient configured using {nameof(ProxyType.SystemProxy)} with ProxyAutoConfig URL: {sysSettings.ProxyAutoConfigURLString}");
                            }
                        }

                        break;
                    }
            }

            sessionHandler.DisableCaching = true;
            return new HttpClientAdapter(new HttpClient(sessionHandler));
        }

        private static NSDictionary CreateProxyDictionary(string httpProxy, int httpPort)
        {
            // A blank host, or a port of zero or less, falls through to the empty dictionary,
            // which gives the same result as NoProxy.
            if (!string.IsNullOrWhiteSpace(httpProxy) && httpPort > 0)
            {
                var proxyHost = httpProxy.Trim();
                // Strips the brackets from a bracketed host such as an IPv6 literal, so "[::1]"
                // becomes "::1" before it goes into the dictionary.
                if (proxyHost.StartsWith("[") && proxyHost.EndsWith("]"))
                {
                    proxyHost = proxyHost.Substring(1, proxyHost.Length - 2);
                }

                // The same host and port serve both HTTP and HTTPS traffic.
                return new NSDictionary(
                                        "HTTPEnable", 1,
                                        "HTTPProxy", proxyHost,
                                        "HTTPPort", httpPort,
                                        "HTTPSProxy", proxyHost,
                                        "HTTPSPort", httpPort);
            }

            return new NSDictionary();
        }
    }
}
