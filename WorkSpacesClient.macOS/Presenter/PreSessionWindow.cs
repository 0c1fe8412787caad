/*
 * Class with no state or members beyond a parameterless constructor.
 */
using Foundation;

namespace WorkSpacesClient.macOSNET
{
    public class PreSessionWindow
    {
        public PreSessionWindow() { }
    }
}
