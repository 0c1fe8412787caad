// Stand-in for the WorkSpaces web services: the data file and the state kept in memory while the service runs.
using System.Text.Json;

namespace WorkSpacesService
{
    public class ServiceData
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        public object Lock { get; } = new object();

        public AuthState Auth { get; } = new AuthState();

        public List<DeviceTrustRecord> DeviceTrust { get; set; } = new List<DeviceTrustRecord>();

        public List<RegistrationRecord> Registrations { get; set; } = new List<RegistrationRecord>();

        public List<RegionRecord> Regions { get; set; } = new List<RegionRecord>();

        public List<UserRecord> Users { get; set; } = new List<UserRecord>();

        public List<PcoipHostRecord> PcoipHosts { get; set; } = new List<PcoipHostRecord>();

        public List<WorkspaceRecord> Workspaces { get; set; } = new List<WorkspaceRecord>();

        public UpdateRecord Updates { get; set; }

        public SelfServiceRecord SelfService { get; set; } = new SelfServiceRecord();

        public static ServiceData Load(string path)
        {
            return JsonSerializer.Deserialize<ServiceData>(File.ReadAllText(path), Options);
        }
    }

    public class RegistrationRecord
    {
        public string Code { get; set; }
        public string Organisation { get; set; }
        public string Region { get; set; }
        public string Directory { get; set; }
        public string SignIn { get; set; }
        public bool RememberMeAllowed { get; set; }
        public BrandingRecord Branding { get; set; }
    }

    public class BrandingRecord
    {
        public string Logo { get; set; }
        public string SupportEmail { get; set; }
        public string SupportLink { get; set; }
        public string ForgotPasswordLink { get; set; }
        public string LoginMessage { get; set; }
    }

    public class RegionRecord
    {
        public string Name { get; set; }
        public string EndpointRegion { get; set; }
        public string Realm { get; set; }
        public string FriendlyName { get; set; }
    }

    public class UserRecord
    {
        public string Directory { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class UpdateRecord
    {
        public string Version { get; set; }
        public string Platform { get; set; }
        public List<string> Appcasts { get; set; } = new List<string>();
        public string ReleaseNotes { get; set; }
    }
}
