/*
 * Adds checks to X509Certificate2 for key algorithm, validity period, self-signing, issuer
 * chaining, identity by thumbprint, and fitness for client authentication. Name checks compare raw
 * encoded bytes, so names that are equal but encoded differently compare as unequal.
 */
using System.Security.Cryptography.X509Certificates;

namespace WorkSpacesClient.Common.Extensions
{
    public static class CertificateExtensions
    {
        /// <summary>
        /// Standard OIDs for an elliptic curve public key and for the client authentication
        /// extended key usage.
        /// </summary>
        private const string EllipticCurvePublicKeyOid = "1.2.840.10045.2.1";
        private const string ClientAuthenticationOid = "1.3.6.1.5.5.7.3.2";

        public static bool IsEllipticCurveCert(this X509Certificate2 certificate)
        {
            return certificate.PublicKey.Oid.Value == EllipticCurvePublicKeyOid;
        }

        public static bool IsExpired(this X509Certificate2 certificate)
        {
            // NotAfter is reported in local time, so it is compared with local now.
            return DateTime.Now > certificate.NotAfter;
        }

        public static bool IsSelfSigned(this X509Certificate2 certificate)
        {
            return certificate.SubjectName.RawData.AsSpan().SequenceEqual(certificate.IssuerName.RawData);
        }

        public static bool IsChainedToParent(this X509Certificate2 certificate, X509Certificate2 parent)
        {
            return certificate.IssuerName.RawData.AsSpan().SequenceEqual(parent.SubjectName.RawData);
        }

        public static bool IsSameAs(this X509Certificate2 certificate, X509Certificate2 other)
        {
            // Thumbprints are hex text, so case is ignored.
            return string.Equals(certificate.Thumbprint, other.Thumbprint, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsValidForDeviceAuth(this X509Certificate2 certificate)
        {
            // Rejects certificates that are not yet valid as well as expired ones.
            if (certificate.IsExpired() || DateTime.Now < certificate.NotBefore)
            {
                return false;
            }

            // Only the first enhanced key usage extension is read; with none present the
            // certificate is treated as allowed for any use, client authentication included.
            var usages = certificate.Extensions.OfType<X509EnhancedKeyUsageExtension>().FirstOrDefault();
            return usages == null || usages.EnhancedKeyUsages.Cast<System.Security.Cryptography.Oid>().Any(o => o.Value == ClientAuthenticationOid);
        }
    }
}
