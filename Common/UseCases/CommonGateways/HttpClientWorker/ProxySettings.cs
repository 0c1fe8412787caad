/*
 * Describes the proxy an HTTP client should use, plus a few connection flags. ProxyType has three
 * distinct values, and every other name is an alias of one of them; new settings start as
 * SystemProxy.
 */
namespace WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker
{
    public enum ProxyType
    {
        NoProxy,
        SystemProxy,
        CustomProxy,
        None = NoProxy,
        NONE = NoProxy,
        System = SystemProxy,
        SYSTEM = SystemProxy,
        Custom = CustomProxy,
        CUSTOM = CustomProxy,
        ManualProxy = CustomProxy
    }

    public class ProxySettings
    {
        public ProxyType ProxyType { get; set; } = ProxyType.SystemProxy;

        public string ProxyAddress { get; set; }

        public string ProxyPort { get; set; }

        public bool UseTCPOnlyForWSP { get; set; }

        public bool UseProxyForWSPTCP { get; set; }

        public bool UseDualStackIPv6 { get; set; }
    }
}
