/*
 * Holds the user's high-DPI streaming choice. DeepClone makes a memberwise copy, which is complete
 * while the only field is a bool.
 */
namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public class StreamingSettings
    {
        public bool IsHighDpiMode { get; set; }

        public StreamingSettings DeepClone()
        {
            return (StreamingSettings)MemberwiseClone();
        }
    }
}
