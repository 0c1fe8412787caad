// Stand-in for the WorkSpaces update server: the Sparkle appcasts and the signed installer package they list.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;

namespace WorkSpacesService
{
    public static class UpdateEndpoints
    {
        public const string SignerName = "Developer ID Installer: PELDATRA Mobile LLC";
        private const string DsaPrivateKeyFile = "dsa_priv.pem";
        private static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        public static void MapUpdateEndpoints(this WebApplication app, ServiceData data)
        {
            var update = data.Updates;
            if (update == null)
            {
                return;
            }
            // Built and signed on the first request, so that runs that never ask for updates don't pay for the keys.
            var release = new Lazy<(byte[] Package, string DsaSignature)>(() =>
            {
                var package = BuildPackage(update.Version);
                return (package, SignWithDsa(package));
            });
            var packageName = $"WorkSpaces-{update.Version}.pkg";

            app.MapGet("/updates/{realm}/{endpointRegion}/{platform}/{file}", (HttpRequest request, string realm, string endpointRegion, string platform, string file) =>
            {
                if (!data.Regions.Any(r => r.Realm == realm && r.EndpointRegion == endpointRegion)
                    || platform != update.Platform || !update.Appcasts.Contains(file))
                {
                    return Results.NotFound();
                }
                var packageUrl = $"{request.Scheme}://{request.Host}/updates/packages/{packageName}";
                var appcast = new XDocument(new XElement("rss", new XAttribute("version", "2.0"), new XAttribute(XNamespace.Xmlns + "sparkle", Sparkle),
                    new XElement("channel",
                        new XElement("title", "WorkSpaces"),
                        new XElement("item",
                            new XElement("title", "Version " + update.Version),
                            new XElement("description", update.ReleaseNotes),
                            new XElement("enclosure",
                                new XAttribute("url", packageUrl),
                                new XAttribute(Sparkle + "version", update.Version),
                                new XAttribute(Sparkle + "shortVersionString", update.Version),
                                new XAttribute("length", release.Value.Package.Length),
                                new XAttribute("type", "application/octet-stream"),
                                new XAttribute(Sparkle + "dsaSignature", release.Value.DsaSignature))))));
                return Results.Text(appcast.ToString(), "application/rss+xml");
            });

            app.MapGet("/updates/packages/{name}", (string name) =>
                name == packageName ? Results.Bytes(release.Value.Package, "application/octet-stream", name) : Results.NotFound());
        }

        // Sparkle's signature: DSA over the SHA-1 digest of the package, with the key pair whose public half ships with the client.
        private static string SignWithDsa(byte[] package)
        {
            using var dsa = DSA.Create();
            dsa.ImportFromPem(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, DsaPrivateKeyFile)));
            return Convert.ToBase64String(dsa.SignData(SHA1.HashData(package), HashAlgorithmName.SHA1, DSASignatureFormat.Rfc3279DerSequence));
        }

        // A flat installer package (xar archive) holding a Distribution file, its table of contents signed by an installer
        // certificate that the service issues with its own root certificate, which the signature carries too.
        private static byte[] BuildPackage(string version)
        {
            using var rootKey = RSA.Create(2048);
            var rootRequest = new CertificateRequest("CN=WorkSpaces Service Root CA", rootKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            rootRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            rootRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            var now = DateTimeOffset.UtcNow;
            using var root = rootRequest.CreateSelfSigned(now.AddDays(-1), now.AddYears(5));

            using var signerKey = RSA.Create(2048);
            var signerRequest = new CertificateRequest($"CN={SignerName}", signerKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            signerRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
            using var signer = signerRequest.Create(root, now.AddDays(-1), now.AddYears(1), RandomNumberGenerator.GetBytes(8));

            var payload = Encoding.UTF8.GetBytes(
                $"<?xml version=\"1.0\"?><installer-gui-script minSpecVersion=\"2\"><title>WorkSpaces</title>" +
                $"<pkg-ref id=\"com.amazon.workspaces\" version=\"{version}\"/></installer-gui-script>");
            const int checksumSize = 20;
            const int signatureSize = 256;
            var dsig = XNamespace.Get("http://www.w3.org/2000/09/xmldsig#");
            var toc = new XDocument(new XElement("xar", new XElement("toc",
                new XElement("checksum", new XAttribute("style", "sha1"), new XElement("offset", 0), new XElement("size", checksumSize)),
                new XElement("signature", new XAttribute("style", "RSA"), new XElement("offset", checksumSize), new XElement("size", signatureSize),
                    new XElement(dsig + "KeyInfo", new XElement(dsig + "X509Data",
                        new XElement(dsig + "X509Certificate", Convert.ToBase64String(signer.RawData)),
                        new XElement(dsig + "X509Certificate", Convert.ToBase64String(root.RawData))))),
                new XElement("file", new XAttribute("id", 1),
                    new XElement("name", "Distribution"),
                    new XElement("type", "file"),
                    new XElement("data",
                        new XElement("offset", checksumSize + signatureSize),
                        new XElement("length", payload.Length),
                        new XElement("size", payload.Length),
                        new XElement("encoding", new XAttribute("style", "application/octet-stream")),
                        new XElement("extracted-checksum", new XAttribute("style", "sha1"), Convert.ToHexStringLower(SHA1.HashData(payload))))))));

            var tocText = Encoding.UTF8.GetBytes(toc.ToString(SaveOptions.DisableFormatting));
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(tocText);
            }
            var compressedToc = compressed.ToArray();
            var checksum = SHA1.HashData(compressedToc);
            var signature = signerKey.SignHash(checksum, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);

            var header = new byte[28];
            BinaryPrimitives.WriteUInt32BigEndian(header, 0x78617221);
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(4), 28);
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(6), 1);
            BinaryPrimitives.WriteUInt64BigEndian(header.AsSpan(8), (ulong)compressedToc.Length);
            BinaryPrimitives.WriteUInt64BigEndian(header.AsSpan(16), (ulong)tocText.Length);
            BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(24), 1);
            return [.. header, .. compressedToc, .. checksum, .. signature, .. payload];
        }
    }
}
