/*
 * Builds the DCV Cocoa session target from a prepared broker resource, copying its session ID and
 * passing the auth blob through unchanged for app-broker resources, or Base64-encoding it
 * otherwise.
 */
namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
    using System.Text;

    using WorkSpacesClient.Common.Entity;

    public class DcvSessionFactory : IDcvSessionFactory
    {
        public DCVcocoabindings.DcvCocoaSessionTarget Create(PreparedDcvResource brokerResource)
        {
            return new DCVcocoabindings.DcvCocoaSessionTarget
            {
                AuthToken = brokerResource.ResourceType == DcvResourceType.APP_BROKER
                    ? brokerResource.AuthBlob
                    : GetEncodedAuthTokenFromBrokerResource(brokerResource),
                SessionId = brokerResource?.SessionId
            };
        }

        /// <summary>
        /// Encodes the auth blob as UTF-8 bytes and then Base64, so a blob of "ab" becomes bytes
        /// 0x61 0x62 and then "YWI=".
        /// </summary>
        private static string GetEncodedAuthTokenFromBrokerResource(PreparedDcvResource brokerResource)
        {
            var token = brokerResource?.AuthBlob;

            var data = Encoding.UTF8.GetBytes(token);

            return System.Convert.ToBase64String(data);
        }
    }
}
