using Foundation;

namespace WorkSpacesClient.macOSNET
{
    [Register("PreSessionWindow")]
    public class PreSessionWindow
    {
        public PreSessionWindow() { }
    }
}
