/*
 * Checks a downloaded installer against a base64 DSA signature, using the public key shipped next
 * to the updater's binaries, and throws if the signature is missing, the key is missing or the
 * signature does not match.
 */
using System.Security.Cryptography;

namespace WorkSpacesClient.macOS.Updater.Validators;

// Sparkle's DSA check: the appcast's signature is `openssl dgst -sha1 -sign dsa_priv.pem` of the package's SHA-1 digest.
public class DsaSignatureValidator : IInstallerValidator
{
    public const string PUBLIC_KEY_FILE_NAME = "dsa_pub.pem";

    private readonly string _dsaSignature;

    public DsaSignatureValidator(string dsaSignature)
    {
        _dsaSignature = dsaSignature;
    }

    public async Task Validate(string installerPath)
    {
        if (string.IsNullOrWhiteSpace(_dsaSignature))
        {
            throw new InvalidDataException("The update has no DSA signature");
        }

        var publicKeyPath = Path.Combine(AppContext.BaseDirectory, PUBLIC_KEY_FILE_NAME);
        if (!File.Exists(publicKeyPath))
        {
            throw new FileNotFoundException("DSA public key not found", publicKeyPath);
        }

        byte[] digest;
        using (var package = File.OpenRead(installerPath))
        {
            // The package is hashed as a stream, so it is never loaded into memory whole.
            digest = await SHA1.HashDataAsync(package);
        }

        using var dsa = DSA.Create();
        dsa.ImportFromPem(await File.ReadAllTextAsync(publicKeyPath));
        // VerifyData hashes the SHA-1 digest once more with SHA-1, which matches a signature made
        // over the digest; the signature must be a DER sequence, and malformed base64 throws
        // FormatException.
        if (!dsa.VerifyData(digest, Convert.FromBase64String(_dsaSignature), HashAlgorithmName.SHA1, DSASignatureFormat.Rfc3279DerSequence))
        {
            throw new CryptographicException("DSA signature does not match " + installerPath);
        }
    }
}
