/*
 * Optional settings contract; ProtocolManager.SettingsAdapter casts the current adapter to it.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IProtocolSettingsAdapter
    {
        int MaxNumberOfScreens { get; }

        string ConnectionType { get; }
    }
}
