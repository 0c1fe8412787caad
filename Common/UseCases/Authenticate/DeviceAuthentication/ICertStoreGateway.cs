/*
 * Platform access to device certificates: listing them by type, signing data with a certificate's
 * key, and a separate chain builder for elliptic-curve keys that is used when
 * ShouldSeparateEllipticCurveHandling is true.
 */
using System.Security.Cryptography.X509Certificates;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public interface ICertStoreGateway
    {
        bool ShouldSeparateEllipticCurveHandling { get; }
        IEnumerable<X509Certificate2> GetCertificates(CertType certType);
        byte[] Sign(X509Certificate2 certificate, byte[] data);
        IEnumerable<X509Certificate2> BuildEllipticCurveChain(IEnumerable<X509Certificate2> allCerts, IEnumerable<X509Certificate2> targetRootCertificates);
    }
}
