// Stand-in for Apple's Foundation binding (.NET for macOS): user defaults, one JSON file per domain under <ApplicationData>/Preferences.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Foundation
{
    public enum NSUserDefaultsType
    {
        SuiteName = 1,
    }

    public class NSUserDefaults : NSObject
    {
        readonly string _domain;

        /// <summary>
        /// The default domain here is the entry assembly's name, where Foundation uses the
        /// application's bundle identifier.
        /// </summary>
        public NSUserDefaults() : this(Assembly.GetEntryAssembly()?.GetName().Name, NSUserDefaultsType.SuiteName) { }

        public NSUserDefaults(string name, NSUserDefaultsType type)
        {
            _domain = name;
        }

        /// <summary>
        /// Lookups read only this suite's persistent domain file, while Foundation also searches
        /// the argument, global and registration domains.
        /// </summary>
        public override NSObject ValueForKey(NSString key) => PersistentDomainForName(_domain)?.ValueForKey(key);

        public nint IntForKey(string key) => ValueForKey(key) switch
        {
            NSNumber number => (nint)number.Int64Value,
            NSString text when long.TryParse(text, out var value) => (nint)value,
            _ => 0,
        };

        public string StringForKey(string key) => ValueForKey(key)?.ToString();

        NSObject ValueForKey(string key)
        {
            using var name = new NSString(key);
            return ValueForKey(name);
        }

        public NSDictionary PersistentDomainForName(string domainName)
        {
            var path = DomainPath(domainName);
            if (!File.Exists(path))
            {
                return null;
            }
            var domain = new NSMutableDictionary();
            foreach (var (key, node) in JsonNode.Parse(File.ReadAllText(path)).AsObject())
            {
                domain.Items[new NSString(key)] = node.GetValueKind() switch
                {
                    JsonValueKind.String => new NSString(node.GetValue<string>()),
                    JsonValueKind.True or JsonValueKind.False => new NSNumber((IConvertible)node.GetValue<bool>()),
                    _ when node.AsValue().TryGetValue<long>(out var integer) => new NSNumber((IConvertible)integer),
                    _ => new NSNumber(node.GetValue<double>()),
                };
            }
            return domain;
        }

        public void SetPersistentDomain(NSDictionary domain, string domainName)
        {
            var json = new JsonObject();
            foreach (var (key, value) in domain)
            {
                json[key.ToString()] = value switch
                {
                    NSNumber { Value: bool flag } => JsonValue.Create(flag),
                    NSNumber { Value: double or float or decimal } number => JsonValue.Create(Convert.ToDouble(number.Value)),
                    NSNumber number => JsonValue.Create(number.Int64Value),
                    _ => JsonValue.Create(value?.ToString()),
                };
            }
            var path = DomainPath(domainName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static string DomainPath(string domainName) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Preferences", domainName + ".json");
    }
}
