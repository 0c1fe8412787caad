// Stand-in for the WorkSpaces web services: the data file and the state kept in memory while the service runs.
using System.Text.Json;

namespace WorkSpacesService
{
    public class ServiceData
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        public object Lock { get; } = new object();

        public static ServiceData Load(string path)
        {
            return JsonSerializer.Deserialize<ServiceData>(File.ReadAllText(path), Options);
        }
    }
}
