// Stand-in for Apple's Security binding (.NET for macOS): only the members this project calls; an in-memory keychain without certificates.
using System.Security.Cryptography.X509Certificates;
using Foundation;
using ObjCRuntime;

namespace Security
{
    public enum SecKind
    {
        GenericPassword,
        Certificate
    }

    public enum SecAccessible
    {
        Always = 4
    }

    public enum SecStatusCode
    {
        Success = 0,
        DuplicateItem = -25299,
        ItemNotFound = -25300
    }

    public class SecRecord : IDisposable
    {
        public SecRecord()
        {
        }

        public SecRecord(SecKind kind)
        {
        }

        public string Service { get; set; }
        public string Account { get; set; }
        public NSData ValueData { get; set; }
        public SecAccessible Accessible { get; set; }
        public bool MatchTrustedOnly { get; set; }
        public string AccessGroup { get; set; }
        public NSDate MatchValidOnDate { get; set; }

        internal string Key => Service + "\n" + Account;

        public void Dispose()
        {
        }
    }

    public class SecKey
    {
    }

    public class SecCertificate : IDisposable
    {
        readonly X509Certificate2 _certificate;

        public SecCertificate(X509Certificate2 certificate)
        {
            _certificate = certificate;
        }

        public SecCertificate(NSData data) : this(X509CertificateLoader.LoadCertificate(data.ToArray()))
        {
        }

        public string SubjectSummary => _certificate.GetNameInfo(X509NameType.SimpleName, false);

        public X509Certificate2 ToX509Certificate2() => _certificate;

        public void Dispose()
        {
        }
    }

    public class SecIdentity
    {
        public SecCertificate Certificate { get; }
        public SecKey PrivateKey { get; }
        public NativeHandle Handle { get; }
    }

    /// <summary>
    /// Items live only in this process's memory and are keyed by service and account; kind, access
    /// group, accessibility and date filters are ignored, while the real keychain persists items
    /// and matches on those attributes.
    /// </summary>
    public static class SecKeyChain
    {
        static readonly Dictionary<string, byte[]> _passwords = new Dictionary<string, byte[]>();

        public static SecStatusCode Add(SecRecord record)
        {
            lock (_passwords)
            {
                if (_passwords.ContainsKey(record.Key))
                {
                    return SecStatusCode.DuplicateItem;
                }
                _passwords[record.Key] = record.ValueData.ToArray();
                return SecStatusCode.Success;
            }
        }

        public static SecStatusCode Update(SecRecord query, SecRecord attributesToUpdate)
        {
            lock (_passwords)
            {
                if (!_passwords.ContainsKey(query.Key))
                {
                    return SecStatusCode.ItemNotFound;
                }
                _passwords[query.Key] = attributesToUpdate.ValueData.ToArray();
                return SecStatusCode.Success;
            }
        }

        public static SecStatusCode Remove(SecRecord record)
        {
            lock (_passwords)
            {
                return _passwords.Remove(record.Key) ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
            }
        }

        public static NSData QueryAsData(SecRecord query, bool wantPersistentReference, out SecStatusCode status)
        {
            lock (_passwords)
            {
                status = _passwords.TryGetValue(query.Key, out var bytes) ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
                return bytes == null ? null : NSData.FromArray(bytes);
            }
        }

        /// <summary>
        /// Certificate queries here always come back empty, and FindIdentity always gives null,
        /// because this keychain holds no certificates or keys.
        /// </summary>
        public static NSData[] QueryAsData(SecRecord query, int max) => Array.Empty<NSData>();

        public static SecIdentity FindIdentity(SecCertificate certificate) => null;
    }
}
