/*
 * Immutable id and name pair for a video device, as IAVPlugin.GetVideoDevices returns it.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public class PluginDevice
    {
        public PluginDevice(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }
}
