/*
 * Reads a flat installer package's xar header and its zlib-compressed table of contents, then
 * checks, in order, the table's checksum stored in the heap, the RSA signature over that checksum,
 * the signer's simple name and the certificate chain, throwing at the first failed check. Offsets
 * in the table of contents count from the heap, which starts right after the compressed table.
 */
using System.Buffers.Binary;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace WorkSpacesClient.macOS.Updater.Validators;

// What `pkgutil --check-signature` checks on a flat package (a xar archive): the table of contents' checksum,
// its RSA signature by the first certificate of the signature, the signer's name and its certificate chain.
public class PkgCertificateValidator : IInstallerValidator
{
    private const uint XAR_MAGIC = 0x78617221;
    private const int XAR_HEADER_SIZE = 28;

    private readonly string _certName;

    public PkgCertificateValidator(string certName)
    {
        _certName = certName;
    }

    public async Task Validate(string installerPath)
    {
        await using var package = File.OpenRead(installerPath);
        var header = ReadAt(package, 0, XAR_HEADER_SIZE);
        if (BinaryPrimitives.ReadUInt32BigEndian(header) != XAR_MAGIC)
        {
            throw new InvalidDataException("Not a flat installer package");
        }

        // Header fields are big-endian: bytes 4-5 hold the header's own size and bytes 8-15 the
        // compressed table's length, and the table starts right after the header.
        int headerSize = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(4));
        long tocSize = (long)BinaryPrimitives.ReadUInt64BigEndian(header.AsSpan(8));
        var compressedToc = ReadAt(package, headerSize, tocSize);
        // Example: a 28-byte header and a 1000-byte table put the heap at 1028, so a checksum at
        // offset 0 with size 20 is read from bytes 1028 to 1047.
        long heap = headerSize + tocSize;

        XElement toc;
        using (var tocStream = new ZLibStream(new MemoryStream(compressedToc), CompressionMode.Decompress))
        {
            toc = (await XDocument.LoadAsync(tocStream, LoadOptions.None, CancellationToken.None)).Root?.Element("toc")
                  ?? throw new InvalidDataException("The package has no table of contents");
        }

        var checksum = toc.Element("checksum") ?? throw new InvalidDataException("The package has no checksum");
        var signature = toc.Element("signature") ?? throw new CryptographicException("The package is not signed");

        // The hash algorithm is the checksum's style attribute in upper case, so "sha1" becomes
        // SHA1; the digest covers the table as stored, still compressed.
        var algorithm = new HashAlgorithmName(((string)checksum.Attribute("style"))?.ToUpperInvariant());
        var digest = CryptographicOperations.HashData(algorithm, compressedToc);
        if (!digest.AsSpan().SequenceEqual(ReadAt(package, heap + (long)checksum.Element("offset"), (long)checksum.Element("size"))))
        {
            throw new CryptographicException("The package's table of contents does not match its checksum");
        }

        var certificates = signature.Descendants()
            .Where(element => element.Name.LocalName == "X509Certificate")
            .Select(element => X509CertificateLoader.LoadCertificate(Convert.FromBase64String(element.Value)))
            .ToArray();
        var signer = certificates.FirstOrDefault() ?? throw new CryptographicException("The package's signature has no certificate");

        // The signature is verified as a PKCS#1 RSA signature over that same digest, using the
        // first certificate's public key; a certificate with no RSA key fails here.
        var signatureBytes = ReadAt(package, heap + (long)signature.Element("offset"), (long)signature.Element("size"));
        using (var rsa = signer.GetRSAPublicKey())
        {
            if (rsa == null || !rsa.VerifyHash(digest, signatureBytes, algorithm, RSASignaturePadding.Pkcs1))
            {
                throw new CryptographicException("The package's signature does not match its certificate");
            }
        }

        var signerName = signer.GetNameInfo(X509NameType.SimpleName, false);
        // The name must equal the expected one exactly, including case.
        if (signerName != _certName)
        {
            throw new CryptographicException($"The package is signed by '{signerName}', expected '{_certName}'");
        }

        using var chain = new X509Chain();
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        // The certificates after the signer act as intermediates; the chain must still reach a
        // root the system trusts, and revocation is not checked.
        chain.ChainPolicy.ExtraStore.AddRange(certificates[1..]);
        if (!chain.Build(signer))
        {
            throw new CryptographicException("The package's certificate is not trusted: "
                                             + string.Join("; ", chain.ChainStatus.Select(status => status.StatusInformation.Trim())));
        }
    }

    private static byte[] ReadAt(Stream stream, long offset, long size)
    {
        // An offset or size that reaches past the end of the file makes ReadExactly throw
        // EndOfStreamException.
        var buffer = new byte[size];
        stream.Position = offset;
        stream.ReadExactly(buffer);
        return buffer;
    }
}
