/*
 * Reads certificates from the macOS keychain, signs data with a certificate's keychain identity,
 * and builds an elliptic-curve chain from a trusted root down to a certificate that holds a
 * private key. GetCertificates and the chain search both call HasPrivateKey. Sign calls the
 * Security framework's CMSEncodeContent through P/Invoke and returns the encoded message bytes, or
 * null on failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using ObjCRuntime;
using WorkSpacesClient.Common.Extensions;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;

namespace WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;
public class CertStoreGateway : ICertStoreGateway
{
    /// <summary>
    /// Binds the native function by the framework's path. The call passes the identity's handle, no
    /// recipients and the pinned input buffer, and gets the encoded result back through outData.
    /// </summary>
    [DllImport("/System/Library/Frameworks/Security.framework/Security")]
    private static extern Security.SecStatusCode CMSEncodeContent(IntPtr signingIdentity,
        IntPtr recipients, int cfTypeId, bool detached, int signingAttributes, IntPtr inputData, int dataLen,
        out IntPtr outData);

    public bool ShouldSeparateEllipticCurveHandling => true;

    /// <summary>
    ///     Gets a collection of certificates that match the specific certType
    /// </summary>
    public IEnumerable<X509Certificate2> GetCertificates(CertType certType)
    {
        // Asks the keychain for trusted certificate records only.
        Security.SecRecord query = new Security.SecRecord(Security.SecKind.Certificate) { MatchTrustedOnly = true };
        Foundation.NSData[] array = Security.SecKeyChain.QueryAsData(query, -1);

        List<X509Certificate2> certificates = new List<X509Certificate2>();
        // When the query matches nothing it gives null here, which becomes an empty list rather
        // than null.
        if (array == null)
        {
            Log.Info($"Cannot find certificate to filter type {certType}");
            return certificates;
        }

        foreach (Foundation.NSData sec in array)
        {
            using Security.SecCertificate publicKey = new Security.SecCertificate(sec);
            X509Certificate2 entry = publicKey.ToX509Certificate2();
            // Device certificates are kept only when a private key can be reached; every other
            // type keeps all the trusted results.
            if (certType == CertType.Device)
            {
                if (HasPrivateKey(publicKey))
                {
                    certificates.Add(entry);
                    Log.Verbose($"Certificate added for certificate type {certType} : {entry.Subject}");
                }
                else
                {
                    Log.Verbose("No private key for certificate: " + entry.Subject);
                }

                continue;
            }

            certificates.Add(entry);
            Log.Verbose($"Certificate for certificate type {certType} added: {entry.Subject}");
        }

        Log.Verbose($"Found {certificates.Count} certificates of type {certType}");

        return certificates;
    }

    /// <summary>
    ///     Signs the data using the private key associated with the certificate given
    ///     CMSEncodeContent will be depreciated but doesn't required root permission as of May2024
    /// </summary>
    public unsafe byte[] Sign(X509Certificate2 certificate, byte[] data)
    {
        using Security.SecCertificate secCertificate = new Security.SecCertificate(certificate);
        // The identity pairs the certificate with its keychain private key. Without one there is
        // nothing to sign with, so null is returned.
        Security.SecIdentity identity = Security.SecKeyChain.FindIdentity(secCertificate);
        if (identity == null)
        {
            Log.Error("No identity associated with certificate: {0}", certificate.Subject);
            return null;
        }

        // Pinning keeps the array from moving while the native call reads it through ptr. A null
        // array reaches data.Length inside the try, so it also ends in null.
        fixed (byte* ptr = data)
        {
            try
            {
                IntPtr outData = IntPtr.Zero;
                // With detached set to false, the data is carried inside the encoded message along
                // with the signature.
                CMSEncodeContent(identity.Handle, IntPtr.Zero, 0, false, 0, (nint)ptr, data.Length, out outData);
                return Runtime.GetNSObject<Foundation.NSData>(outData).ToArray();
            }
            catch (Exception ex)
            {
                Log.Error("Exception while attempting to sign nonce: {0}", ex);
                return null;
            }
        }
    }

    /// <summary>
    ///     Builds the elliptic curve chain of certificates from the certificate store
    /// </summary>
    /// <remarks>
    ///     Windows has a bug in which it cannot use 256-bit elliptic curve certificates in a certificate chain verification
    ///     This hepler method builds the elliptic curve chain used to authenticate against the workspaces server
    /// </remarks>
    public IEnumerable<X509Certificate2> BuildEllipticCurveChain(IEnumerable<X509Certificate2> allCerts,
        IEnumerable<X509Certificate2> targetRootCertificates)
    {
        // Roots are tried in order and the first one that yields a chain wins. Roots that aren't
        // elliptic-curve, or that have no unexpired copy in allCerts, are skipped.
        foreach (X509Certificate2 rootCert in targetRootCertificates)
        {
            if (!rootCert.IsEllipticCurveCert())
            {
                continue;
            }

            X509Certificate2 foundCert = FindRootCertificate(allCerts, rootCert);
            if (foundCert == null)
            {
                continue;
            }

            List<X509Certificate2> tempCerts = new List<X509Certificate2>();
            if (FindChildCert(rootCert, allCerts, tempCerts))
            {
                return tempCerts;
            }
        }

        // Null, not an empty list, means no root produced a chain.
        return null;
    }

    /// <summary>
    /// A depth-first search. The path ends at cert when it suits device auth and has a private key;
    /// otherwise each unexpired, non-self-signed candidate issued by cert is tried in turn.
    /// </summary>
    private bool FindChildCert(X509Certificate2 cert, IEnumerable<X509Certificate2> candidates,
        List<X509Certificate2> currList)
    {
        // Check signing cert
        if (cert.IsValidForDeviceAuth())
        {
            using Security.SecCertificate secCertificate = new Security.SecCertificate(cert);
            bool hasPrivateKey = HasPrivateKey(secCertificate);
            if (hasPrivateKey)
            {
                currList.Add(cert);
                return true;
            }
        }

        foreach (X509Certificate2 candidate in candidates)
        {
            if (candidate.IsExpired() || candidate.IsSelfSigned())
            {
                continue;
            }

            if (!candidate.IsChainedToParent(cert))
            {
                continue;
            }

            if (FindChildCert(candidate, candidates, currList))
            {
                // Parents are appended as the recursion unwinds, which puts the leaf first and the
                // starting certificate last. Branches that fail add nothing to currList.
                currList.Add(cert);
                return true;
            }
        }

        return false;
    }

    private static X509Certificate2 FindRootCertificate(IEnumerable<X509Certificate2> allCerts,
        X509Certificate2 rootCert)
    {
        foreach (X509Certificate2 cert in allCerts)
        {
            // The first unexpired match is returned, so an expired copy is passed over in favour
            // of a later valid one.
            if (cert.IsSameAs(rootCert) && !cert.IsExpired())
            {
                return cert; // found active root on local certificate store
            }
        }

        return null; // cannot find a root certificate
    }

    private bool HasPrivateKey(Security.SecCertificate certificate)
    {
        if (certificate == null)
        {
            Console.WriteLine("Cannot find private key for null certificate");
            return false;
        }

        // Returns true only when the keychain holds an identity for the certificate and that
        // identity exposes a private key.
        Security.SecIdentity identity = Security.SecKeyChain.FindIdentity(certificate);
        if (identity == null)
        {
            return false;
        }

        return identity.PrivateKey != null;
    }
}
